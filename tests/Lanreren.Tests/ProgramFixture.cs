using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;
using Lanreren.MainModule.View;
using MSIDatabaseAccess;
using MSIDatabaseAccess.MSIDataModel;
using ApplicationInterface;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lanreren.Tests
{
	/// <summary>Starts Lanreren once, through its Main, on a thread of its own. The test output folder
	/// stands for the program's folder: modules/ holds three copies of the sample module, and
	/// conf.xml (in a folder of the tests' own) orders them B, A, C with C inactive, and keeps the
	/// configuration of a module that is no longer there. The command line
	/// names start.msi, which exists, and missing.msi, which does not.</summary>
	public class ProgramFixture : IDisposable
	{
		public readonly string Folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + Path.DirectorySeparatorChar;
		public readonly string ConfigurationFile;
		public readonly string LogFile;
		internal readonly MainModuleView View;

		[DllImport("__Internal")]
		private static extern int mono_runtime_set_main_args(int argc, string[] argv);

		public ProgramFixture()
		{
			Directory.CreateDirectory(Folder);
			// These must be set before GetFolderPath is called. Under Mono they move
			// ApplicationData and LocalApplicationData into Folder, so the configuration and the
			// log stay inside the test folder.
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Folder);
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", Folder);
			var configurationFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Lanreren";
			ConfigurationFile = configurationFolder + "\\conf.xml";
			LogFile = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\Lanreren\\log.txt";
			Directory.CreateDirectory(configurationFolder);
			var order = new Dictionary<string, int> { { "B.dll", 0 }, { "A.dll", 1 }, { "C.dll", 2 } };
			var active = new Dictionary<string, bool> { { "C.dll", false } };
			// Written before Main runs, so the program starts from this configuration.
			new XDocument(new XElement("Configuration", new XElement("Module", new XAttribute("name", "ModuleManager"),
				Named(order, "ModulesOrder"), Named(active, "ModulesActive")),
				new XElement("Module", new XAttribute("name", "Old.dll"), Named("kept", "note")))).Save(ConfigurationFile);

			var programFolder = AppDomain.CurrentDomain.BaseDirectory;
			Directory.CreateDirectory(Path.Combine(programFolder, "modules"));
			foreach (var module in order.Keys)
			{
				// Overwrites, because the test output folder keeps the copies from earlier runs.
				File.Copy(Path.Combine(programFolder, "SampleModule.dll"), Path.Combine(programFolder, "modules", module), true);
			}
			ModelManager.Init(new LanrerenServiceContainer(null, new LoggerProxy(), null));
			InternalDatabase.Init(Path.Combine(programFolder, "Resources", "internal_database.dat"), new LoggerProxy());
			ModelManager.Instance.WriteMsiSampleToFile(MsiSample.WindowsInstaller3_1Database, Folder, "start.msi");

			// Main is invoked with no parameters, so the command line is set in the runtime.
			// argv[0] is the program's own path.
			mono_runtime_set_main_args(3, new[] { Path.Combine(programFolder, "Lanreren.exe"), Folder + "start.msi", Folder + "missing.msi" });
			var main = typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
			var thread = new Thread(() => main.Invoke(null, null)) { IsBackground = true };
			// Windows Forms needs a single-threaded apartment for its UI thread.
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			// Polled on this thread, because Run needs View and View does not exist until a form
			// is open.
			WaitFor(() => Application.OpenForms.Count > 0, false);
			View = Application.OpenForms.OfType<MainModuleView>().Single();
			// Waits until start.msi from the command line is open, so no test starts while
			// arguments are still being handled.
			WaitFor(() => View.Text.EndsWith("start.msi"));
		}

		private static XElement Named(object value, string name)
		{
			var element = ConfigurationWriter.CreateElement(value, value.GetType());
			element.SetAttributeValue("name", name);
			return element;
		}

		public void Dispose()
		{
			// Tests of other classes log through the program's Logger, which its exit closed.
			Logger.Init("log.txt", "errorlog.txt", "Error");
		}

		/// <summary>Runs f on the program's UI thread.</summary>
		public T Run<T>(Func<T> f)
		{
			var call = View.BeginInvoke(f);
			// Fails the test after 20 seconds instead of hanging on a blocked UI thread.
			Assert.True(call.AsyncWaitHandle.WaitOne(20000), "The UI thread did not answer.");
			return (T)View.EndInvoke(call);
		}

		public void Run(Action action)
		{
			Run(() =>
			{
				action();
				return 0;
			});
		}

		public void WaitFor(Func<bool> condition, bool onUIThread = true)
		{
			// Each check goes through Run unless onUIThread is false. Polls every 50 ms and fails
			// once 20000 ms have passed.
			for (var wait = 0; !(onUIThread ? Run(condition) : condition()); wait += 50)
			{
				Assert.True(wait < 20000, "Timed out.");
				Thread.Sleep(50);
			}
		}

		/// <summary>Acts on the next open form that match finds, while the UI thread shows it.</summary>
		public Task OnForm(Func<Form, bool> match, Action<Form> act)
		{
			// Runs off the calling thread, so the caller can go on to the step that opens the
			// form. A modal form keeps the UI thread pumping, so Run still reaches it.
			return Task.Run(() =>
			{
				Form form = null;
				WaitFor(() => (form = Application.OpenForms.Cast<Form>().FirstOrDefault(match)) != null);
				Run(() => act(form));
			});
		}

		/// <summary>Answers the next message box.</summary>
		public Task Answer(DialogResult answer)
		{
			// Message boxes are matched by the type name of their form.
			return OnForm(form => form.GetType().Name == "MessageBoxForm", form => form.DialogResult = answer);
		}

		public static T Find<T>(Control parent, string name) where T : Control
		{
			return (T)parent.Controls.Find(name, true).Single();
		}

		public ToolStripMenuItem MenuItem(string name)
		{
			// Searches top-level menus and their direct drop-down items only. Single throws if a
			// name is missing or appears twice.
			return Find<MenuStrip>(View, "menuStrip").Items.Cast<ToolStripMenuItem>()
				.SelectMany(menu => menu.DropDownItems.OfType<ToolStripMenuItem>().Concat(new[] { menu }))
				.Single(item => item.Name == name);
		}

		/// <summary>Clicks a menu item; the message box that it shows, if any, gets answer.</summary>
		public void Click(string menuItem, DialogResult? answer = null)
		{
			// The answer is set up before the click, because PerformClick does not return while a
			// modal message box is open.
			var answered = answer.HasValue ? Answer(answer.Value) : Task.FromResult(0);
			Run(() => MenuItem(menuItem).PerformClick());
			answered.Wait();
		}
	}

	/// <summary>Runs a class's tests in the order they are written.</summary>
	public class WrittenOrder : ITestCaseOrderer
	{
		public IEnumerable<TTestCase> OrderTestCases<TTestCase>(IEnumerable<TTestCase> testCases) where TTestCase : ITestCase
		{
			// Method metadata tokens rise in declaration order, so sorting by them gives the
			// written order.
			return testCases.OrderBy(testCase => ((IReflectionMethodInfo)testCase.TestMethod.Method).MethodInfo.MetadataToken);
		}
	}
}
