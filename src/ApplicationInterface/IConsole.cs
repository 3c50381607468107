/*
 * IConsole writes text or column rows, optionally tied to a table row target, and clears;
 * IConsoleManager hands out consoles by name and column layout.
 */
using System.Collections.Generic;

namespace ApplicationInterface
{
	public interface IConsole
	{
		void Write(List<string> row);

		void Write(string value);

		void Write(List<string> row, ConsoleRowTarget target);

		void Write(string value, ConsoleRowTarget target);

		void Clear();
	}

	public interface IConsoleManager
	{
		IConsole GetConsole(string consoleName, IList<ConsoleColumnDefinition> columnDefinitionList);
	}
}
