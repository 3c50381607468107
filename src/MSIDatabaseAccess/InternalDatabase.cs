using System;
using System.Collections.Generic;
using System.IO;
using ApplicationInterface;

namespace MSIDatabaseAccess
{
	/// <summary>The Windows Installer 3.1 schema, read from the internal database file.</summary>
	public static class InternalDatabase
	{
		/// <summary>The CREATE TABLE statement of every table of the schema.</summary>
		internal static IList<string> TableStatements { get; private set; }

		public static void Init(string path, ILogger logger)
		{
			var statements = new List<string>();
			foreach (string line in File.ReadAllLines(path))
			{
				if (line.Trim().Length > 0)
					statements.Add(line.Trim());
			}
			TableStatements = statements;
			logger.LogMessage(LoggerMessageType.Debug,
				String.Format("Internal database: {0} tables read from {1}.", statements.Count, path));
		}
	}
}
