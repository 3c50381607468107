/*
 * Drives the running program that ProgramFixture starts. Every read and action goes through
 * _program.Run, so controls are touched only on their UI thread. The tests share one program and
 * run in written order (WrittenOrder), so each one relies on what earlier ones left: files in the
 * fixture folder, which databases are open, the module order changed by the configuration test,
 * and unsaved.msi for the last test. A dialog is answered by a task from OnForm or Answer that is
 * started before the click. The click's Run returns only when the modal dialog closes, and the
 * dialog's message loop lets the task's own Run through. The last test makes the program exit, so
 * no test can follow it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;
using ApplicationInterface;
using Lanreren.MainModule.Controller;
using Lanreren.MainModule.GUI;
using Lanreren.MainModule.View;
using Lanreren.MainModule.View.CustomControls;
using Lanreren.Properties;
using Xunit;

namespace Lanreren.Tests
{
	/// <summary>The program's jobs, run in the order written, on the one program that the fixture starts.</summary>
	[TestCaseOrderer("Lanreren.Tests.WrittenOrder", "Lanreren.Tests")]
	public class ProgramTests : IClassFixture<ProgramFixture>
	{
		/// <summary>
		/// The fixture is shared by every test in the class.
		/// </summary>
		private readonly ProgramFixture _program;

		public ProgramTests(ProgramFixture program)
		{
			_program = program;
		}

		private static MainModuleController Controller
		{
			get { return MainModuleController.Instance; }
		}

		private string Title
		{
			get { return _program.Run(() => _program.View.Text); }
		}

		private string Status
		{
			// This reads the status strip item whose key is "actionStatusLabel".
			get { return _program.Run(() => ProgramFixture.Find<StatusStrip>(_program.View, "statusStrip").Items["actionStatusLabel"].Text); }
		}

		private bool Modified
		{
			get { return _program.Run(() => _program.View.ModelModified.Checked); }
		}

		private string[] WindowItems
		{
			// The Window menu holds one item per open database, named by its file name.
			get { return _program.Run(() => _program.MenuItem("windowToolStripMenuItem").DropDownItems.Cast<ToolStripItem>().Select(item => item.Text).ToArray()); }
		}

		private string[] ConsoleRows(string console)
		{
			return _program.Run(() =>
			{
				var tabs = ProgramFixture.Find<TabControl>(_program.View, "consoleTabControl");
				// The grid is the tab's only control. Reading a cell's Value in virtual mode makes
				// the grid ask the ConsoleProxy for it, and only column 0 is read.
				var grid = (DataGridView)tabs.TabPages.Cast<TabPage>().Single(tab => tab.Text == console).Controls[0];
				return Enumerable.Range(0, grid.RowCount).Select(row => (string)grid[0, row].Value).ToArray();
			});
		}

		private List<ModuleBar.ModuleButton> ModuleButtons
		{
			get
			{
				// Sorting by Top follows the buttons' order on the bar.
				return _program.Run(() => ProgramFixture.Find<ModuleBar>(_program.View, "moduleBar").Controls
					.OfType<ModuleBar.ModuleButton>().OrderBy(button => button.Top).ToList());
			}
		}

		private void Open(string file)
		{
			// OpenFileUsingName is called directly, so no open-file dialog is shown.
			_program.Run(() => _program.View.OpenFileUsingName(_program.Folder + file));
		}

		/// <summary>Creates a database through File > New...</summary>
		private void CreateNew(string name, NewFileTemplate template, string folder = null)
		{
			// The OnForm task is started before the click, because Click returns only after the
			// modal New dialog closes.
			var created = _program.OnForm(form => form is NewFileDialog, form =>
			{
				ProgramFixture.Find<ListView>(form, "templateListView").Items.Cast<TemplateListViewItem>()
					.Single(item => item.Template == template).Selected = true;
				ProgramFixture.Find<TextBox>(form, "folderTextBox").Text = folder ?? _program.Folder;
				// The name may be given with or without .msi; the tests below end with saved.msi
				// and kept.msi either way.
				ProgramFixture.Find<TextBox>(form, "nameTextBox").Text = name;
				ProgramFixture.Find<Button>(form, "okButton").PerformClick();
			});
			_program.Click("newToolStripMenuItem");
			created.Wait();
		}

		private void CloseAll()
		{
			// Each round closes the current database. Modified is read before the click so that a
			// modified database gets No and is discarded.
			while (_program.Run(() => Controller.IsAnyDatabaseOpened()))
			{
				_program.Click("closeToolStripMenuItem", Modified ? DialogResult.No : (DialogResult?)null);
			}
		}

		private Exception Error(Action action)
		{
			// The inner exception is taken when there is one, because the invoke around the action
			// may wrap what the action threw.
			var error = Record.Exception(() => _program.Run(action));
			return error.InnerException ?? error;
		}

		[Fact]
		public void StartShowsTheMainConsoleWithTheVersionAndTheModules()
		{
			// Row 0 of the main console is the version line, and each module loaded from modules/
			// gets a row that names its file.
			var rows = ConsoleRows(Resources.MainModuleConsoleLabelTxt);

			Assert.Equal(string.Format(Resources.MainModuleConsoleInfo, "1.0.0.0"), rows[0]);
			Assert.Contains(Resources.MainModuleAvailableModules, rows);
			foreach (var module in new[] { "A.dll", "B.dll", "C.dll" })
			{
				Assert.Contains(string.Format(Resources.LoadedModuleInConsole, "Sample module", module), rows);
			}
			Assert.True(File.Exists(_program.LogFile));
		}

		[Fact]
		public void CommandLineOpensItsFilesAndReportsTheOthers()
		{
			// The fixture's command line named start.msi and missing.msi. Only start.msi opens,
			// and missing.msi is reported in the main console.
			Assert.Equal("Lanreren - start.msi", Title);
			Assert.Equal(new[] { "start.msi" }, WindowItems);
			var rows = ConsoleRows(Resources.MainModuleConsoleLabelTxt);
			Assert.Contains(string.Format(Resources.StatusBarFileOpened, _program.Folder.TrimEnd(Path.DirectorySeparatorChar), "start.msi"), rows);
			Assert.Contains(string.Format(Resources.InvalidArgumentTxt, _program.Folder + "missing.msi"), rows);
		}

		[Fact]
		public void OpenListsTheDatabaseInTheWindowMenuAndRefusesOtherFiles()
		{
			// The files are a copy of a real database, a text file with an .msi name and a text
			// file with a .txt name.
			File.Copy(_program.Folder + "start.msi", _program.Folder + "other.msi");
			File.WriteAllText(_program.Folder + "text.msi", "text");
			File.WriteAllText(_program.Folder + "other.txt", "text");

			Open("other.msi");

			Assert.Equal("Lanreren - other.msi", Title);
			Assert.Equal(new[] { "start.msi", "other.msi" }, WindowItems);
			Assert.Equal(string.Format(Resources.StatusBarFileOpened, _program.Folder.TrimEnd(Path.DirectorySeparatorChar), "other.msi"), Status);
			// The three bad names fail in different ways: an IOException, the InvalidFileTypeErr
			// message and a FileNotFoundException. None of them changes the title or the Window
			// menu.
			Assert.IsType<IOException>(Error(() => _program.View.OpenFileUsingName(_program.Folder + "text.msi")));
			Assert.Equal(Resources.InvalidFileTypeErr, Error(() => _program.View.OpenFileUsingName(_program.Folder + "other.txt")).Message);
			Assert.IsType<FileNotFoundException>(Error(() => _program.View.OpenFileUsingName(_program.Folder + "missing.msi")));
			Assert.Equal("Lanreren - other.msi", Title);
			Assert.Equal(new[] { "start.msi", "other.msi" }, WindowItems);
		}

		[Fact]
		public void WindowMenuSwitchesTheCurrentDatabase()
		{
			// Item 0 is start.msi, which was opened first, while other.msi is current after the
			// previous test.
			_program.Run(() => _program.MenuItem("windowToolStripMenuItem").DropDownItems[0].PerformClick());

			Assert.Equal("Lanreren - start.msi", Title);
			Assert.Equal(string.Format(Resources.StatusBarFileSwitched, _program.Folder + "start.msi"), Status);
		}

		[Fact]
		public void ClosingTheCurrentDatabaseMakesAnotherCurrent()
		{
			// Both databases are unmodified, so no message box appears and none is answered.
			_program.Click("closeToolStripMenuItem");

			Assert.Equal("Lanreren - other.msi", Title);
			Assert.Equal(new[] { "other.msi" }, WindowItems);
			_program.Click("closeToolStripMenuItem");
			Assert.Equal("Lanreren", Title);
			Assert.Empty(WindowItems);
		}

		[Fact]
		public void SaveWritesANewDatabaseAndClearsItsModifiedMark()
		{
			// The Empty template gives an unsaved, modified database, which the title marks with "
			// *".
			CreateNew("saved", NewFileTemplate.Empty);
			Assert.True(Modified);
			Assert.Equal("Lanreren - saved.msi *", Title);

			_program.Click("saveToolStripMenuItem");

			Assert.True(File.Exists(_program.Folder + "saved.msi"));
			Assert.False(Modified);
			Assert.Equal("Lanreren - saved.msi", Title);
		}

		[Fact]
		public void SaveAsWritesTheNewFileAndLeavesTheOldOne()
		{
			// saved.msi is the current database after the previous test.
			var old = File.ReadAllBytes(_program.Folder + "saved.msi");

			// SaveAsFile is called on the controller, so the save dialog is bypassed.
			_program.Run(() => Controller.SaveAsFile(_program.Folder + "copy.msi"));

			Assert.True(File.Exists(_program.Folder + "copy.msi"));
			Assert.Equal(old, File.ReadAllBytes(_program.Folder + "saved.msi"));
			Assert.Equal("Lanreren - copy.msi", Title);
			Assert.Equal(string.Format(Resources.StatusBarFileSavedAs, _program.Folder + "copy.msi"), Status);
			// No database is left open for the next test.
			CloseAll();
		}

		[Fact]
		public void CloseAsksAboutUnsavedChanges()
		{
			CreateNew("kept.msi", NewFileTemplate.Empty);

			// Cancel keeps the database open and modified, Yes saves and closes it, and No closes
			// it without writing the file.
			_program.Click("closeToolStripMenuItem", DialogResult.Cancel);
			Assert.Equal("Lanreren - kept.msi *", Title);
			_program.Click("closeToolStripMenuItem", DialogResult.Yes);
			Assert.True(File.Exists(_program.Folder + "kept.msi"));
			Assert.Equal("Lanreren", Title);

			CreateNew("dropped.msi", NewFileTemplate.Empty);
			_program.Click("closeToolStripMenuItem", DialogResult.No);
			Assert.False(File.Exists(_program.Folder + "dropped.msi"));
			Assert.Empty(WindowItems);
		}

		/// <summary>A module whose data cannot be saved.</summary>
		private class UnsavedModule : SampleModule.SampleModule
		{
			/// <summary>
			/// SampleModule's constructor does not use its services, so passing null still builds
			/// the module.
			/// </summary>
			public UnsavedModule()
				: base(null)
			{
			}

			public override SaveState SaveData()
			{
				return SaveState.NotSaved;
			}
		}

		[Fact]
		public void ADisplayedModuleThatCannotSaveKeepsItsDatabaseOpenAndCurrent()
		{
			Open("start.msi");
			Open("other.msi");
			// This reaches the controller's private field by reflection. The real module is kept
			// here and put back before the test ends, so later tests see it.
			var displayed = typeof(MainModuleController).GetField("_displayedModule", BindingFlags.NonPublic | BindingFlags.Instance);
			var module = _program.Run(() => displayed.GetValue(Controller));
			_program.Run(() => displayed.SetValue(Controller, new UnsavedModule()));

			// The switch, close, New, open and save below each run while the displayed module
			// reports NotSaved. The assertions show that other.msi stays current, that both files
			// stay listed and that the save status never appears.
			_program.Run(() => _program.MenuItem("windowToolStripMenuItem").DropDownItems[0].PerformClick());
			_program.Click("closeToolStripMenuItem");
			var refused = _program.OnForm(form => form is NewFileDialog, form =>
			{
				ProgramFixture.Find<TextBox>(form, "folderTextBox").Text = _program.Folder;
				ProgramFixture.Find<TextBox>(form, "nameTextBox").Text = "refused";
				ProgramFixture.Find<Button>(form, "okButton").PerformClick();
				// The dialog is closed after OK so that the modal loop ends whether or not OK
				// closed it.
				form.Close();
			});
			_program.Click("newToolStripMenuItem");
			refused.Wait();
			Open("kept.msi");
			_program.Click("saveToolStripMenuItem");

			Assert.Equal("Lanreren - other.msi", Title);
			Assert.Equal(new[] { "start.msi", "other.msi" }, WindowItems);
			Assert.NotEqual(Resources.DatabaseSavedTxt, Status);
			_program.Run(() => displayed.SetValue(Controller, module));
			CloseAll();
		}

		[Fact]
		public void ConsolesShowTheirRowsAndComeBackAfterTheirTabIsClosed()
		{
			var columns = new List<ConsoleColumnDefinition>
			{
				new ConsoleColumnDefinition("Table", 100, DataGridViewAutoSizeColumnMode.None),
				new ConsoleColumnDefinition("Message", 200, DataGridViewAutoSizeColumnMode.Fill)
			};
			// The console has two columns, and ConsoleRows shows only the first.
			var console = _program.Run(() => ConsoleManager.Instance.GetConsole("Checks", columns));

			_program.Run(() => console.Write(new List<string> { "Property", "first" }));
			Assert.Equal(new[] { "Property" }, ConsoleRows("Checks"));
			// A single value written to a two-column console throws ArgumentOutOfRangeException.
			Assert.IsType<ArgumentOutOfRangeException>(Error(() => console.Write("one column")));

			// a worker's row waits at the proxy's lock while the user closes the console
			Exception written = null;
			var writer = new Thread(() => written = Record.Exception(() => console.Write(new List<string> { "Raced", "closed" })));
			_program.Run(() =>
			{
				// The UI thread holds the proxy's lock and starts the writer, then waits until the
				// writer is blocked before it closes the tab.
				lock (console)
				{
					writer.Start();
					while (writer.ThreadState != ThreadState.WaitSleepJoin)
					{
						Thread.Sleep(1);
					}
					((Console)ProgramFixture.Find<TabControl>(_program.View, "consoleTabControl").TabPages["Checks"]).Close();
				}
			});
			writer.Join();
			// The write that raced the close must not throw, and the tab stays closed. The next
			// write reopens the tab with only that row, so the earlier rows and the raced row are
			// gone.
			Assert.Null(written);
			Assert.False(_program.Run(() => ProgramFixture.Find<TabControl>(_program.View, "consoleTabControl").TabPages.ContainsKey("Checks")));
			_program.Run(() => console.Write(new List<string> { "Dialog", "second" }));
			Assert.Equal(new[] { "Dialog" }, ConsoleRows("Checks"));
		}

		[Fact]
		public void DoubleClickOnAConsoleRowJumpsToItsTargetWhenADatabaseIsOpen()
		{
			// The cast reaches JumpFromCell, which the grid's double click calls.
			var console = (ConsoleProxy)_program.Run(() => ConsoleManager.Instance.GetConsole("Jumps",
				new List<ConsoleColumnDefinition> { new ConsoleColumnDefinition("Row", 100, DataGridViewAutoSizeColumnMode.Fill) }));
			var target = new ConsoleRowTarget("Property", "ProductName");
			// Row 0 has no target and row 1 has one.
			_program.Run(() => console.Write("no target"));
			_program.Run(() => console.Write("row", target));
			// No database is open after the earlier CloseAll, so the jump is refused.
			Assert.Equal(JumpResult.NoDatabaseOpened, _program.Run(() => Controller.JumpTo(target)));

			Open("start.msi");
			// This is a double click on row 1. The shown module's JumpTo sets its label to "Last
			// jump: Property / ProductName".
			_program.Run(() => console.JumpFromCell(new DataGridViewCellEventArgs(0, 1)));

			var shown = _program.Run(() => ModuleManager.GetModuleList(true).Single(module => module.GetModuleUI().Visible));
			Assert.Contains(_program.Run(() => shown.GetModuleUI().Controls.Cast<Control>().Select(label => label.Text).ToList()),
				text => text.EndsWith("Property / ProductName"));
			// Two pool threads write 1000 rows each while the UI thread blocks in WaitAll. A write
			// that waited for the UI thread would hang, and Run would then time out after 20
			// seconds.
			_program.Run(() => Task.WaitAll(Enumerable.Range(0, 2).Select(thread => Task.Run(() =>
			{
				for (var row = 0; row < 1000; row++)
				{
					console.Write("row", target);
				}
			})).ToArray()));
		}

		[Fact]
		public void ModuleBarHoldsTheActiveModulesInTheirConfiguredOrder()
		{
			// C.dll is inactive in conf.xml, so it gets no button, and B comes before A as ordered
			// there.
			Assert.Equal(new[] { "B.dll", "A.dll" }, ModuleButtons.Select(button => button.ModuleId));
			// The count with false covers all three module copies, C.dll included.
			Assert.Equal(3, ModuleManager.GetModuleIDs(false).Count);
			Assert.False(ModuleManager.IsModuleActive("C.dll"));
		}

		[Fact]
		public void ModuleBarButtonsSwitchModules()
		{
			var buttons = ModuleButtons;
			var first = ModuleManager.GetModule("B.dll");
			var second = ModuleManager.GetModule("A.dll");

			// A click shows the module's UI and tool strip and selects its button, and the second
			// click hides the first module's UI and tool strip.
			_program.Run(() => buttons[0].PerformClick());
			Assert.True(_program.Run(() => first.GetModuleUI().Visible && first.GetToolStrip().Visible && buttons[0].IsSelected));
			_program.Run(() => buttons[1].PerformClick());

			Assert.True(_program.Run(() => second.GetModuleUI().Visible && second.GetToolStrip().Visible && buttons[1].IsSelected));
			Assert.False(_program.Run(() => first.GetModuleUI().Visible || first.GetToolStrip().Visible || buttons[0].IsSelected));
			var bar = _program.Run(() => ProgramFixture.Find<ModuleBar>(_program.View, "moduleBar"));
			// This adds a second button for A.dll, which is selected, checked and then disposed,
			// so the bar ends with its two buttons again.
			var added = _program.Run(() => bar.AddButton("A.dll", "Sample module"));
			_program.Run(() => bar.SelectButton("A.dll"));
			Assert.True(_program.Run(() => added.IsSelected));
			// a repaint of the lower half paints there what a repaint of the whole button paints
			var onPaint = typeof(ModuleBar.ModuleButton).GetMethod("OnPaint", BindingFlags.NonPublic | BindingFlags.Instance);
			// The button is painted through its private OnPaint into a bitmap with the given clip,
			// and a pixel in the lower half is read. For a height of 40, the half clip starts at y
			// 20 and the pixel read is at y 21.
			Func<Rectangle, Color> painted = clip => _program.Run(() =>
			{
				using (var bitmap = new Bitmap(added.Width, added.Height))
				using (var graphics = Graphics.FromImage(bitmap))
				{
					onPaint.Invoke(added, new object[] { new PaintEventArgs(graphics, clip) });
					return bitmap.GetPixel(2, added.Height / 2 + 1);
				}
			});
			Assert.Equal(painted(added.ClientRectangle), painted(new Rectangle(0, added.Height / 2, added.Width, added.Height / 2)));
			_program.Run(() => added.Dispose());
		}

		[Fact]
		public void SelectNextWalksTheVisibleButtonsOfAnEnabledBar()
		{
			var bar = _program.Run(() => ProgramFixture.Find<ModuleBar>(_program.View, "moduleBar"));
			var buttons = ModuleButtons;
			Func<string> selected = () => _program.Run(() => buttons.Single(button => button.IsSelected).ModuleId);

			// The walk follows bar order, B then A. After SelectButton("none") leaves no button
			// selected, it starts again at the top.
			_program.Run(() => bar.SelectNext());
			Assert.Equal("B.dll", selected());
			_program.Run(() => bar.SelectNext());
			Assert.Equal("A.dll", selected());
			_program.Run(() => bar.SelectButton("none"));
			_program.Run(() => bar.SelectNext());
			Assert.Equal("B.dll", selected());
			// On a disabled bar, SelectNext leaves no button selected.
			_program.Run(() => { bar.Enabled = false; bar.SelectNext(); });
			Assert.False(_program.Run(() => buttons.Any(button => button.IsSelected)));
			_program.Run(() => bar.Enabled = true);
			CloseAll();
		}

		[Fact]
		public void ModuleConfigurationSetsWhichModulesAreActiveAndTheirOrder()
		{
			Open("start.msi");
			// The button at index 1 is A.dll's, and it is disposed when the bar is rebuilt.
			var shown = ModuleButtons[1];
			_program.Run(() => shown.PerformClick());
			var configured = _program.OnForm(form => form is ModuleConfigurationDialog, form =>
			{
				var grid = ProgramFixture.Find<DataGridView>(form, "moduleGridView");
				Assert.Equal(new[] { "B.dll", "A.dll", "C.dll" }, grid.Rows.Cast<DataGridViewRow>().Select(row => row.Cells["fileNameColumn"].Value));
				// Up moves A above B, giving A, B, C, and the rows are then set so that B is
				// inactive and C is active.
				grid.CurrentCell = grid.Rows[1].Cells["nameColumn"];
				ProgramFixture.Find<Button>(form, "upButton").PerformClick();
				grid.Rows[1].Cells["activeColumn"].Value = false;
				grid.Rows[2].Cells["activeColumn"].Value = true;
				ProgramFixture.Find<Button>(form, "okButton").PerformClick();
			});

			_program.Click("moduleConfigurationToolStripMenuItem");
			configured.Wait();

			Assert.Equal(new[] { "A.dll", "C.dll" }, ModuleButtons.Select(button => button.ModuleId));
			Assert.True(_program.Run(() => shown.IsDisposed));
			Assert.Equal(new[] { 0, 1, 2 }, new[] { "A.dll", "B.dll", "C.dll" }.Select(ModuleManager.GetModuleOrder));
			Assert.False(ModuleManager.IsModuleActive("B.dll"));
			var first = ModuleButtons[0];
			_program.Run(() => first.PerformClick());
			Assert.True(_program.Run(() => ModuleManager.GetModule("A.dll").GetModuleUI().Visible));
			CloseAll();
		}

		[Theory]
		[InlineData(NewFileTemplate.Empty, true)]
		[InlineData(NewFileTemplate.Schema, false)]
		[InlineData(NewFileTemplate.UISample, false)]
		public void NewFileFromATemplateBecomesCurrentInTheChosenFolder(NewFileTemplate template, bool modified)
		{
			// Each template gets its own folder, named after the enum value.
			var folder = _program.Folder + template;
			Directory.CreateDirectory(folder);

			CreateNew("new", template, folder);

			// The Empty template stays unwritten and modified, while Schema and UISample are
			// written at once and are unmodified.
			Assert.Equal(!modified, File.Exists(Path.Combine(folder, "new.msi")));
			Assert.Equal(modified, Modified);
			Assert.Equal(string.Format(Resources.StatusBarFileCreated, Path.Combine(folder, "new.msi")), Status);
			CloseAll();
		}

		[Fact]
		public void NewFileDialogRefusesAnEmptyNameAndAsksBeforeReplacingAFile()
		{
			var original = File.ReadAllBytes(_program.Folder + "start.msi");
			var asked = _program.OnForm(form => form is NewFileDialog, form =>
			{
				var ok = ProgramFixture.Find<Button>(form, "okButton");
				ProgramFixture.Find<TextBox>(form, "folderTextBox").Text = _program.Folder;
				// OK stays disabled until a name is entered.
				Assert.False(ok.Enabled);
				ProgramFixture.Find<TextBox>(form, "nameTextBox").Text = "start";
				// "start" collides with start.msi, so OK shows a message box. The Answer task
				// answers No, and the dialog stays open.
				var answered = _program.Answer(DialogResult.No);
				ok.PerformClick();
				Assert.True(answered.Wait(5000));
				Assert.True(form.Visible);
				form.Close();
			});

			_program.Click("newToolStripMenuItem");
			asked.Wait();

			Assert.Equal(original, File.ReadAllBytes(_program.Folder + "start.msi"));
			// No database was created by this test.
			Assert.Empty(WindowItems);
		}

		[Fact]
		public void AboutShowsTheAssemblyInformation()
		{
			var texts = new List<string>();
			var shown = _program.OnForm(form => form is AboutBox, form =>
			{
				texts.Add(form.Text);
				texts.AddRange(new[] { "labelProductName", "labelVersion", "labelCopyright", "labelCompanyName", "textBoxDescription" }
					.Select(name => ProgramFixture.Find<Control>(form, name).Text));
				form.Close();
			});

			_program.Click("aboutToolStripMenuItem");
			shown.Wait();

			Assert.Equal(new[] { "About Lanreren", "Lanreren", "Version 1.0.0.0", "Copyright © Lanreren 2026", "Lanreren",
				"Lanreren is an editor for Windows Installer (.msi) databases." }, texts);
		}

		[Fact]
		public void ExitAsksAboutUnsavedChangesAndCancelKeepsTheProgramOpen()
		{
			// unsaved.msi is left open and modified on purpose, and the last test relies on it.
			CreateNew("unsaved", NewFileTemplate.Empty);

			_program.Click("exitToolStripMenuItem", DialogResult.Cancel);

			Assert.Equal("Lanreren - unsaved.msi *", Title);
		}

		/// <summary>The last test: the program closes as on Exit, which saves the configuration and closes the log.</summary>
		[Fact]
		public void UnhandledExceptionShowsTheFatalErrorDialogThenTheProgramCloses()
		{
			var details = new List<bool>();
			// The details box is hidden at first and becomes visible after the details button is
			// clicked.
			var shown = _program.OnForm(form => form is FatalErrorDialog, form =>
			{
				Assert.Contains("Broken", ProgramFixture.Find<Label>(form, "messageLabel").Text);
				details.Add(ProgramFixture.Find<TextBox>(form, "detailsTextBox").Visible);
				ProgramFixture.Find<Button>(form, "detailsButton").PerformClick();
				details.Add(ProgramFixture.Find<TextBox>(form, "detailsTextBox").Visible);
				ProgramFixture.Find<Button>(form, "okButton").PerformClick();
			});
			// This answers No to the question about unsaved.msi, so the exit does not write that
			// file.
			var dropped = _program.Answer(DialogResult.No);
			// The child logger's SourceName appears in its log line as "|Checks|".
			var child = new LoggerProxy().GetLogger();
			child.SourceName = "Checks";
			child.LogMessage(LoggerMessageType.Error, "Child message");

			_program.Run(() =>
			{
				var broken = new Panel();
				// The Tag makes the panel throw only on its first paint, so repaints after the
				// dialog do not throw again.
				broken.Paint += (sender, e) =>
				{
					if (broken.Tag == null)
					{
						broken.Tag = "thrown";
						throw new InvalidOperationException("Broken");
					}
				};
				_program.View.Controls.Add(broken);
			});
			shown.Wait();
			dropped.Wait();
			// The wait runs off the UI thread because the View is being disposed.
			_program.WaitFor(() => _program.View.IsDisposed, false);

			Assert.Equal(new[] { false, true }, details);
			Assert.False(File.Exists(_program.Folder + "unsaved.msi"));
			var configuration = XDocument.Parse(File.ReadAllText(_program.ConfigurationFile)).Root;
			// The configuration saved on exit holds loglevel and B.dll as inactive, and it keeps
			// the Old.dll entry, which Configuration.Instance can also still read.
			Assert.NotNull(configuration.Element("Global").Elements().SingleOrDefault(item => (string)item.Attribute("name") == "loglevel"));
			var modules = configuration.Elements("Module").Single(module => (string)module.Attribute("name") == "ModuleManager");
			var active = (Dictionary<string, bool>)ConfigurationReader.CreateObject(
				modules.Elements().Single(item => (string)item.Attribute("name") == "ModulesActive"));
			Assert.False(active["B.dll"]);
			var untouched = configuration.Elements("Module").Single(module => (string)module.Attribute("name") == "Old.dll");
			Assert.Equal("kept", ConfigurationReader.CreateObject(untouched.Elements().Single()));
			Assert.Contains(Configuration.Instance.GetAllModuleConfigurations(), module => (string)module.Get("note") == "kept");
			var log = File.ReadAllLines(_program.LogFile);
			Assert.Contains(log, line => line.EndsWith("Lanreren loading up..."));
			Assert.Contains(log, line => line.EndsWith("|Checks| Child message"));
			// The log's last line is the one written when it closes.
			Assert.Equal("Closing log...", log.Last());
		}
	}
}
