/*
 * Read-only view of the current database: its key, file path and unsaved state.
 */
namespace ApplicationInterface
{
	public interface IModelManager
	{
		string CurrentDatabaseKey { get; }

		string DatabasePath { get; }

		bool IsModified { get; }
	}
}
