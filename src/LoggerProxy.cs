/*
 * Wraps the static Logger so messages carry a source path. Proxies from GetLogger send messages up
 * their parent chain, each level adding its own SourceName in front, and only the root proxy
 * writes to Logger.
 */
using ApplicationInterface;

namespace Lanreren
{
	public class LoggerProxy : ILogger
	{
		private LoggerProxy _parent;

		public string SourceName { private get; set; }

		public LoggerProxy()
		{
			SourceName = null;
			_parent = null;
		}

		public LoggerProxy(string sourceName) : this()
		{
			SourceName = sourceName;
		}

		public ILogger GetLogger()
		{
			return new LoggerProxy { _parent = this };
		}

		private void LogMessage(LoggerMessageType messageType, string source, string message)
		{
			if (_parent != null)
			{
				var name = GetSourceName(source);
				_parent.LogMessage(messageType, name, message);
				return;
			}
			var text = "";
			var sourceName = GetSourceName(source);
			// With neither name set, the text goes out unprefixed. Example: root "Main" with child
			// "Db" writes "|Main:Db| text".
			if (sourceName != "")
			{
				text += "|" + sourceName + "| ";
			}
			text += message;
			Logger.LogMessage(messageType, text);
		}

		/// <summary>
		/// Joins the names as SourceName:source, or uses whichever one is set, or returns empty
		/// when neither is.
		/// </summary>
		private string GetSourceName(string source)
		{
			var name = "";
			if (SourceName != null)
			{
				name = SourceName;
				if (source != null)
				{
					name += ":" + source;
				}
			}
			else if (source != null)
			{
				name = source;
			}
			return name;
		}

		public void LogMessage(LoggerMessageType messageType, string message)
		{
			if (_parent != null)
			{
				_parent.LogMessage(messageType, SourceName, message);
				return;
			}
			LogMessage(messageType, null, message);
		}

		/// <summary>
		/// Exceptions skip the parent chain and get no source prefix.
		/// </summary>
		public void LogException(System.Exception exception)
		{
			Logger.LogException(exception);
		}
	}
}
