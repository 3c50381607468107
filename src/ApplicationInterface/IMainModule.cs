/*
 * Contract of the host's main module: status bar, console, unloading, fatal errors, database state
 * and jumping.
 */
namespace ApplicationInterface
{
	public interface IMainModule
	{
		IStatusBarManager StatusBarManager { get; }

		IConsole Console { get; }

		bool UnloadModule();

		void FatalError(string message);

		bool IsAnyDatabaseOpened();

		JumpResult JumpTo(ConsoleRowTarget target);
	}
}
