/*
 * Keeps each opened MSI database in a dictionary under a counter key, with at most one of them
 * current. Opening copies the file to a temporary working file and opens that through MsiLibrary,
 * or creates a new one there; SwitchDatabase makes an opening current. Saving commits the current
 * handle and copies its working file over the target; closing releases the handle and deletes the
 * working file. Changes of the current database or its saved state raise both change events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using ApplicationInterface;

namespace MSIDatabaseAccess.MSIDataModel
{
	/// <summary>The open MSI databases, one of them current. Each is edited in a working copy
	/// that saving commits and then copies to the database's file.</summary>
	public class ModelManager : IModelManager, INotifyPropertyChanged
	{
		/// <summary>
		/// Embedded resource read only for the LoadFromNetModuleSample sample.
		/// </summary>
		private const string HelloWorldResourceName = "MSIDatabaseAccess.Resources.hello_world.dat";
		private readonly Dictionary<string, Database> _databases = new Dictionary<string, Database>();
		private readonly ILogger _logger;
		/// <summary>
		/// Null until SwitchDatabase, and again after the last current database closes.
		/// </summary>
		private Database _current;
		/// <summary>
		/// Increments before each use, so keys run "1", "2", "3" and are not reused after a close.
		/// </summary>
		private int _lastKey;

		private ModelManager(ILogger logger)
		{
			_logger = logger;
		}

		/// <summary>
		/// Null until Init runs.
		/// </summary>
		public static ModelManager Instance { get; private set; }

		public static void Init(LanrerenServiceContainer services)
		{
			Instance = new ModelManager(services.Logger);
		}

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>Raised with PropertyChanged for IsModified: Mono's data bindings listen to this one.</summary>
		public event EventHandler IsModifiedChanged;

		public string CurrentDatabaseKey
		{
			get { return _current == null ? String.Empty : _current.Key; }
		}

		public string DatabasePath
		{
			get { return _current == null ? null : _current.Path; }
		}

		public bool IsModified
		{
			get { return _current != null && _current.IsModified; }
		}

		/// <summary>Opens the database at path, or starts a new one when no file is there yet.</summary>
		/// <returns>The key of this opening.</returns>
		public string OpenDatabase(string path)
		{
			// A missing file means a new database: nothing is copied and the library creates it.
			bool isNew = !File.Exists(path);
			// Edits go to this temporary copy, so the original file changes only on save.
			string workingPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".msi");
			IntPtr handle;
			try
			{
				if (!isNew)
					File.Copy(path, workingPath);
				handle = MsiLibrary.OpenDatabase(workingPath, isNew ? MsiLibrary.Create : 0);
			}
			catch (IOException ex)
			{
				// The working copy is removed before the failure is rethrown with the path in its
				// message; MsiLibrary reports its failures as IOException too.
				File.Delete(workingPath);
				throw new IOException(String.Format("Unable to open {0}: {1}", path, ex.Message), ex);
			}
			// A new database starts as modified, so it counts as unsaved until first written.
			var database = new Database
			{
				Key = (++_lastKey).ToString(),
				Path = path,
				WorkingPath = workingPath,
				Handle = handle,
				IsModified = isNew
			};
			// Opening does not make the database current; SwitchDatabase has to follow.
			_databases.Add(database.Key, database);
			_logger.LogMessage(LoggerMessageType.Action, "Database opened: " + path);
			return database.Key;
		}

		public void SwitchDatabase(string key)
		{
			// An unknown key throws from the dictionary lookup.
			_current = _databases[key];
			OnIsModifiedChanged();
		}

		/// <summary>Closes the database; when it was current, another open one becomes current.</summary>
		public void CloseDatabase(string key)
		{
			var database = _databases[key];
			_databases.Remove(key);
			MsiLibrary.Release(database.Handle);
			File.Delete(database.WorkingPath);
			_logger.LogMessage(LoggerMessageType.Action, "Database closed: " + database.Path);
			if (database == _current)
			{
				// Falls back to some other open database, or null when none is left.
				_current = _databases.Values.FirstOrDefault();
				OnIsModifiedChanged();
			}
		}

		public void SaveDatabase()
		{
			// Needs a current database.
			Write(_current.Path);
		}

		/// <summary>Writes the current database to path, which becomes its file.</summary>
		public void SaveAs(string path)
		{
			Write(path);
			// The path changes only after Write succeeds, so a failed write keeps the old path.
			_current.Path = path;
		}

		/// <summary>Writes a sample database to path + name.</summary>
		public void WriteMsiSampleToFile(MsiSample sample, string path, string name)
		{
			// Copies the schema list so the appended sample lines leave the shared one untouched.
			var statements = new List<string>(InternalDatabase.TableStatements);
			if (sample == MsiSample.LoadFromNetModuleSample)
			{
				// Each non-blank resource line runs as one more statement after the schema.
				using (var reader = new StreamReader(GetType().Assembly.GetManifestResourceStream(HelloWorldResourceName)))
				{
					string line;
					while ((line = reader.ReadLine()) != null)
					{
						if (line.Trim().Length > 0)
							statements.Add(line);
					}
				}
			}
			// Path and name are joined by plain concatenation, so path needs its trailing
			// separator.
			IntPtr handle = MsiLibrary.OpenDatabase(path + name, MsiLibrary.Create);
			try
			{
				foreach (string statement in statements)
					MsiLibrary.Execute(handle, statement);
				MsiLibrary.Commit(handle);
			}
			finally
			{
				// The handle is released even when a statement or the commit throws.
				MsiLibrary.Release(handle);
			}
			_logger.LogMessage(LoggerMessageType.Action, String.Format("Sample {0} written to {1}.", sample, path + name));
		}

		private void Write(string path)
		{
			// The commit writes pending changes into the working file before it is copied over the
			// target.
			MsiLibrary.Commit(_current.Handle);
			File.Copy(_current.WorkingPath, path, true);
			_current.IsModified = false;
			_logger.LogMessage(LoggerMessageType.Action, "Database saved: " + path);
			OnIsModifiedChanged();
		}

		private void OnIsModifiedChanged()
		{
			// Raises both events, so PropertyChanged and IsModifiedChanged listeners see the same
			// changes.
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsModified"));
			IsModifiedChanged?.Invoke(this, EventArgs.Empty);
		}

		private class Database
		{
			public string Key;
			public string Path;
			public string WorkingPath;
			public IntPtr Handle;
			public bool IsModified;
		}
	}

	public enum MsiSample
	{
		WindowsInstaller3_1Database,
		LoadFromNetModuleSample
	}
}
