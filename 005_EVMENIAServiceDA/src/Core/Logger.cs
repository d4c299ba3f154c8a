/*
 * Routes messages to Serilog's global logger, which writes to the Windows Event Log; the static
 * constructor configures it before first use.
 */
using Serilog;
using Serilog.Exceptions;
using System;


namespace EVMENIA.Service.DA.Core
{
    public static class Logger
    {
        static Logger()
        {
            
            Init();
        }

        public static void Init()
        {
            // Calling Init again replaces the global logger.
            Log.Logger = new LoggerConfiguration()
        .Enrich.WithExceptionDetails()
        .WriteTo.EventLog("EFDBLog",manageEventSource:true)
        .CreateLogger();
        }

        public static void LogError(Exception ex)
        {
            // A null exception logs an empty message, because GetFullMessage returns an empty
            // string for null.
            LogError(ex.GetFullMessage());
        }

        public static void LogError(string msg)
        {
            Log.Error(msg);
        }

        public static void LogInfo(string message)
        {
            Log.Information(message);
        }

        public static void LogWarning(string message)
        {
            Log.Warning(message);
        }
    }
}
