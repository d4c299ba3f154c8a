// Stand-in for the Serilog.Sinks.EventLog package, which no registry here serves: only
// WriteTo.EventLog(source, manageEventSource) as the data access Logger calls it. Each event is
// written through System.Diagnostics.EventLog under the source, which is made in the Application
// log when asked to manage it and missing.
using System.Diagnostics;
using System.IO;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Serilog
{
    public static class EventLogLoggerConfigurationExtensions
    {
        public static LoggerConfiguration EventLog(this LoggerSinkConfiguration sinkConfiguration, string source, bool manageEventSource = false)
        {
            if (manageEventSource && !System.Diagnostics.EventLog.SourceExists(source))
                System.Diagnostics.EventLog.CreateEventSource(source, "Application");
            return sinkConfiguration.Sink(new EventLogSink(source));
        }
    }

    class EventLogSink : ILogEventSink
    {
        readonly string _source;

        public EventLogSink(string source) => _source = source;

        public void Emit(LogEvent logEvent)
        {
            var text = new StringWriter();
            logEvent.RenderMessage(text);
            if (logEvent.Exception != null)
                text.Write("\n" + logEvent.Exception);
            var type = logEvent.Level >= LogEventLevel.Error ? EventLogEntryType.Error
                : logEvent.Level == LogEventLevel.Warning ? EventLogEntryType.Warning : EventLogEntryType.Information;
            System.Diagnostics.EventLog.WriteEntry(_source, text.ToString(), type);
        }
    }
}
