/*
 * Serilog sink that renders each event's message and writes it to the iiko front host log, mapping
 * Serilog levels onto the host's logging methods.
 */
using System;
using Resto.Front.Api;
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
			string message = logEvent.RenderMessage(_formatProvider);

			// Only Error events pass their exception on. Fatal, Warning, Debug and Verbose all
			// fall through to Warn.
			if (logEvent.Level == LogEventLevel.Error && logEvent.Exception != null)
			{
				PluginContext.Log.Error(message, logEvent.Exception);
			}
			else if(logEvent.Level == LogEventLevel.Error)
			{
				PluginContext.Log.Error(message);
			}
			else if(logEvent.Level == LogEventLevel.Information)
			{
				PluginContext.Log.Info(message);
			}
			else
			{
				PluginContext.Log.Warn(message);
			}
		}
	}
}
