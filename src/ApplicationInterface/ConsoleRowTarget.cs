namespace ApplicationInterface
{
	/// <summary>What a console row points at: a row of a table.</summary>
	public class ConsoleRowTarget
	{
		public ConsoleRowTarget(string table, string key)
		{
			Table = table;
			Key = key;
		}

		public string Table { get; private set; }

		public string Key { get; private set; }
	}
}
