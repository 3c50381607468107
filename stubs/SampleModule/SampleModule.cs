// A stand-in for the real Lanreren modules, which are plug-ins that are not part of this program.
// It shows the current database and the last jump target, and writes to a console of its own.
using System.Collections.Generic;
using System.Windows.Forms;
using ApplicationInterface;

namespace SampleModule
{
	public class SampleModule : ModuleBase, IJumpable
	{
		private readonly Panel _panel = new Panel { Dock = DockStyle.Fill };
		private readonly Label _databaseLabel = new Label { Dock = DockStyle.Top, AutoSize = true };
		private readonly Label _jumpLabel = new Label { Dock = DockStyle.Top, AutoSize = true, Text = "Last jump: none" };
		private readonly ToolStrip _toolStrip = new ToolStrip();
		private IConsole _console;

		public SampleModule(LanrerenServiceContainer services)
			: base(services)
		{
			_panel.Controls.Add(_jumpLabel);
			_panel.Controls.Add(_databaseLabel);
			_toolStrip.Items.Add("Write database", null, (sender, e) => WriteDatabaseRow());
			_toolStrip.Items.Add("Clear console", null, (sender, e) => _console.Clear());
		}

		public override string ModuleName
		{
			get { return "Sample module"; }
		}

		public override bool LoadModule()
		{
			if (_console == null)
			{
				var column = new ConsoleColumnDefinition(ModuleName, 300, DataGridViewAutoSizeColumnMode.Fill);
				var columns = new List<ConsoleColumnDefinition> { column };
				_console = Services.ConsoleManager.GetConsole(ModuleName, columns);
			}
			_databaseLabel.Text = "Database: " + Services.ModelManager.DatabasePath;
			WriteDatabaseRow();
			return true;
		}

		public override void UnloadModule()
		{
			Services.Logger.LogMessage(LoggerMessageType.MinorEvent, ModuleName + " unloaded.");
		}

		public override SaveState SaveData()
		{
			return SaveState.Saved;
		}

		public override Control GetModuleUI()
		{
			return _panel;
		}

		public override ToolStrip GetToolStrip()
		{
			return _toolStrip;
		}

		public JumpResult JumpTo(ConsoleRowTarget target)
		{
			_jumpLabel.Text = "Last jump: " + target.Table + " / " + target.Key;
			return JumpResult.Success;
		}

		private void WriteDatabaseRow()
		{
			string path = Services.ModelManager.DatabasePath;
			_console.Write("Database: " + path, new ConsoleRowTarget("Property", path));
		}
	}
}
