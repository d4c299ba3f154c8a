/*
 * Sends error, warning and information messages to Serilog's global logger. The static constructor
 * sets that logger to write to the local Windows event log, enriched with exception details.
 * Exceptions are turned into text before they are logged.
 */
using System;
using Serilog.Exceptions;
using Serilog.Sinks.EventLog;

namespace EVMENIA.DBService.DA.Core;

public static class Logger
{
    /// <summary>
    /// Runs Init before the first use of any member, so the global logger is configured before any
    /// message is written.
    /// </summary>
    static Logger()
    {
        Init();
    }

    private const string LOG_SOURCE = "GarviLix";

    public static void Init()
    {
        // Replaces the global Serilog logger, so a later call to Init overwrites the earlier
        // configuration.
        Serilog.Log.Logger = new Serilog.LoggerConfiguration()
            .Enrich.WithExceptionDetails()
            .WriteTo.EventLog(
                LOG_SOURCE,
                manageEventSource: true,
                machineName: ".")
            .CreateLogger();
    }

    public static void LogError(Exception ex)
    {
        // The exception is logged as flattened text, so the log event carries no exception object.
        LogError(ex.GetFullMessage());
    }

    public static void LogError(string msg)
    {
        Serilog.Log.Error(msg);
    }
    public static void LogInfo(string message)
    {
        Serilog.Log.Information(message);
    }

    public static void LogWarning(string message)
    {
        Serilog.Log.Warning(message);
    }
}
