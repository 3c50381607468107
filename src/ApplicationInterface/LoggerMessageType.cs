namespace ApplicationInterface
{
	/// <summary>Kind of a logged message, from the least to the most important.</summary>
	public enum LoggerMessageType
	{
		MinorEvent,
		Action,
		ImportantEvent,
		Error,
		Debug = MinorEvent,
		Info = MinorEvent,
		Warning = ImportantEvent
	}
}
