/*
 * Runs ModelManager against real .msi files in a temporary folder of its own. xUnit builds a new
 * instance for each test, so the constructor calls Init on ModelManager and InternalDatabase
 * again, and Dispose closes every open database before it deletes the folder. File contents are
 * checked through msiinfo in a child process, so the tests need that tool on the PATH. The names
 * of PropertyChanged events go into _changes, so a test can assert which notifications were
 * raised.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using ApplicationInterface;
using MSIDatabaseAccess;
using MSIDatabaseAccess.MSIDataModel;
using Xunit;

namespace Lanreren.Tests
{
	public class ModelManagerTests : IDisposable
	{
		/// <summary>
		/// The list is sorted ordinally to match the OrderBy applied to msiinfo's output in
		/// SchemaSampleHoldsEveryTableEmpty.
		/// </summary>
		private static readonly string[] SchemaTables =
		{
			"ActionText", "AdminExecuteSequence", "AdminUISequence", "AdvtExecuteSequence", "Binary", "CheckBox",
			"ComboBox", "Component", "Control", "ControlCondition", "ControlEvent", "CustomAction", "Dialog",
			"Directory", "Error", "EventMapping", "Feature", "FeatureComponents", "File", "Icon",
			"InstallExecuteSequence", "InstallUISequence", "LaunchCondition", "ListBox", "Media", "Property",
			"RadioButton", "Registry", "Shortcut", "TextStyle", "UIText", "Upgrade"
		};

		/// <summary>
		/// The trailing separator lets file names be joined to the folder by plain concatenation,
		/// as in _folder + file.
		/// </summary>
		private readonly string _folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + Path.DirectorySeparatorChar;
		private readonly List<string> _changes = new List<string>();
		private readonly ModelManager _model;

		public ModelManagerTests()
		{
			Directory.CreateDirectory(_folder);
			ModelManager.Init(new LanrerenServiceContainer(null, new LoggerProxy(), null));
			_model = ModelManager.Instance;
			_model.PropertyChanged += (sender, e) => _changes.Add(e.PropertyName);
			InternalDatabase.Init(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "internal_database.dat"), new LoggerProxy());
		}

		public void Dispose()
		{
			// An empty key means no database is open. Each close makes another database current,
			// so the loop ends only when all of them are closed.
			while (_model.CurrentDatabaseKey != "")
				_model.CloseDatabase(_model.CurrentDatabaseKey);
			Directory.Delete(_folder, true);
		}

		/// <summary>What msiinfo (msitools) prints of the file.</summary>
		private static string MsiInfo(string command, string file, string table = "")
		{
			// The table argument follows the quoted path. UseShellExecute must be false for
			// standard output to be redirected.
			var start = new ProcessStartInfo("msiinfo", command + " \"" + file + "\" " + table)
				{ UseShellExecute = false, RedirectStandardOutput = true };
			using (var process = Process.Start(start))
			{
				return process.StandardOutput.ReadToEnd();
			}
		}

		private string Open(string file)
		{
			// OpenDatabase returns a key and SwitchDatabase makes that database current.
			// NewDatabaseIsModifiedUntilSavedAndThenOpensAgain shows that a path with no file
			// behind it opens a new database.
			string key = _model.OpenDatabase(_folder + file);
			_model.SwitchDatabase(key);
			return key;
		}

		[Fact]
		public void SchemaSampleHoldsEveryTableEmpty()
		{
			_model.WriteMsiSampleToFile(MsiSample.WindowsInstaller3_1Database, _folder, "schema.msi");

			// msiinfo prints one table per line. Empty lines and the system tables, whose names
			// start with "_", are dropped before the comparison.
			Assert.Equal(SchemaTables, MsiInfo("tables", _folder + "schema.msi").Split('\n')
				.Where(t => t.Length > 0 && !t.StartsWith("_")).OrderBy(t => t, StringComparer.Ordinal));
			// An IDT export starts with three lines: column names, column types, and table name
			// with keys. Three non-empty lines therefore mean that Dialog has no rows.
			Assert.Equal(3, MsiInfo("export", _folder + "schema.msi", "Dialog").Split('\n').Count(l => l.Length > 0));
		}

		[Fact]
		public void HelloWorldSampleNamesItsProductAndShowsItsDialog()
		{
			_model.WriteMsiSampleToFile(MsiSample.LoadFromNetModuleSample, _folder, "hello.msi");
			Open("hello.msi");

			// A sample that is already on disk opens unmodified.
			Assert.False(_model.IsModified);
			Assert.Contains("ProductName\tHello World", MsiInfo("export", _folder + "hello.msi", "Property"));
			Assert.Contains("HelloWorldDialog\tOK\tEndDialog\tReturn", MsiInfo("export", _folder + "hello.msi", "ControlEvent"));
			Assert.Contains("HelloWorldDialog", MsiInfo("export", _folder + "hello.msi", "InstallUISequence"));
		}

		[Fact]
		public void NewDatabaseIsModifiedUntilSavedAndThenOpensAgain()
		{
			// A new database is modified and exists only in memory until it is saved.
			Open("new.msi");
			Assert.True(_model.IsModified);
			Assert.False(File.Exists(_folder + "new.msi"));
			// The list is cleared so that only the notifications raised by the save are checked.
			_changes.Clear();

			_model.SaveDatabase();

			Assert.False(_model.IsModified);
			Assert.Contains("IsModified", _changes);
			_model.CloseDatabase(_model.CurrentDatabaseKey);
			// Opened again, the database is read from disk and is not modified.
			Open("new.msi");
			Assert.False(_model.IsModified);
		}

		[Fact]
		public void SaveAsWritesTheNewFileAndLeavesTheOldOne()
		{
			_model.WriteMsiSampleToFile(MsiSample.LoadFromNetModuleSample, _folder, "old.msi");
			byte[] old = File.ReadAllBytes(_folder + "old.msi");
			string key = Open("old.msi");

			// SaveAs keeps the same key and points it at the new path, while the old file stays
			// byte for byte the same.
			_model.SaveAs(_folder + "copy.msi");

			Assert.Equal(key, _model.CurrentDatabaseKey);
			Assert.Equal(_folder + "copy.msi", _model.DatabasePath);
			Assert.Equal(old, File.ReadAllBytes(_folder + "old.msi"));
			Assert.Contains("ProductName\tHello World", MsiInfo("export", _folder + "copy.msi", "Property"));
		}

		[Fact]
		public void ClosingTheCurrentDatabaseMakesAnotherCurrent()
		{
			string first = Open("first.msi");
			string second = Open("second.msi");
			_changes.Clear();

			// Both databases are new and unsaved. Closing the current one makes first current,
			// which is still modified. Closing first leaves no key and no modified state, and the
			// two closes together raise IsModified twice.
			_model.CloseDatabase(second);
			Assert.Equal(first, _model.CurrentDatabaseKey);
			Assert.True(_model.IsModified);
			_model.CloseDatabase(first);

			Assert.Equal("", _model.CurrentDatabaseKey);
			Assert.False(_model.IsModified);
			Assert.Equal(new[] { "IsModified", "IsModified" }, _changes);
		}

		[Fact]
		public void TextFileFailsToOpenAndChangesNothing()
		{
			string key = Open("first.msi");
			// This is a text file that has an .msi name.
			File.WriteAllText(_folder + "x.msi", "text");

			// A failed open throws an IOException and leaves both the file and the current
			// database as they were.
			Assert.Throws<IOException>(() => _model.OpenDatabase(_folder + "x.msi"));

			Assert.Equal("text", File.ReadAllText(_folder + "x.msi"));
			Assert.Equal(key, _model.CurrentDatabaseKey);
			_model.CloseDatabase(key);
			Assert.Equal("", _model.CurrentDatabaseKey);
		}

		[Fact]
		public void InternalDatabaseFromMissingFileThrows()
		{
			// ThrowsAny also accepts subclasses of IOException, such as FileNotFoundException.
			Assert.ThrowsAny<IOException>(() => InternalDatabase.Init(_folder + "missing.dat", new LoggerProxy()));
		}
	}
}
