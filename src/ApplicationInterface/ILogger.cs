using System;

namespace ApplicationInterface
{
	public interface ILogger
	{
		string SourceName { set; }

		void LogMessage(LoggerMessageType messageType, string message);

		void LogException(Exception exception);

		/// <summary>Creates a logger that logs through this one.</summary>
		ILogger GetLogger();
	}
}
