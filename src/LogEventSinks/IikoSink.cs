/*
 * Forwards Serilog events into the iikoFront plugin log, rendering each message with the stored
 * format provider and choosing the log method by level.
 */
using System;
using Serilog.Core;
using Serilog.Events;

namespace Plugin.LogEventSinks
{
    public class IikoSink : ILogEventSink
    {
        private readonly IFormatProvider _formatProvider;

        public IikoSink(IFormatProvider formatProvider)
        {
            _formatProvider = formatProvider;
        }

        public void Emit(LogEvent logEvent)
        {
            // Exceptions are passed on only for Error and Fatal; with no minimum level set in
            // EntryPoint, Serilog's default Information floor means only Warning reaches the final
            // Warn branch.
            var message = logEvent.RenderMessage(_formatProvider);

            // Error and Fatal become Error, Information stays Info; Verbose, Debug and Warning
            // become Warn.
            if      (logEvent.Level >= LogEventLevel.Error && logEvent.Exception != null)     Resto.Front.Api.PluginContext.Log.Error(message, logEvent.Exception);
            else if (logEvent.Level >= LogEventLevel.Error)                                   Resto.Front.Api.PluginContext.Log.Error(message);
            else if (logEvent.Level == LogEventLevel.Information)                             Resto.Front.Api.PluginContext.Log.Info(message);
            else                                                                              Resto.Front.Api.PluginContext.Log.Warn(message);
        }
    }
}
