/*
 * Main window that passes menu commands to the controller and keeps one Window menu item per
 * opened database, matched by database key. Each module from the module manager gets a bar button
 * plus a hidden UI and toolstrip in the module panel, and the set is rebuilt after the module
 * configuration dialog is accepted. The controller drives the status bar texts, the modified
 * checkbox and the loading label through the public members, checks arguments once the window is
 * shown, and can veto closing.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Lanreren.MainModule.Controller;
using Lanreren.MainModule.GUI;
using Lanreren.MainModule.View.CustomControls;
using Lanreren.Properties;

namespace Lanreren.MainModule.View
{
	internal partial class MainModuleView : Form
	{
		private readonly MainModuleController _controller;

		public MainModuleView(MainModuleController controller, ModuleConfiguration configuration)
		{
			_controller = controller;
			InitializeComponent();
			Icon = Resources.Lanreren;
			AddModuleButtons();
		}

		public CheckBox ModelModified
		{
			get { return modelModifiedCheckBox; }
		}

		public string InfoTextInStatusBar
		{
			set { infoStatusLabel.Text = value; }
		}

		public string ActionTextInStatusBar
		{
			set { actionStatusLabel.Text = value; }
		}

		public void ShowLoading(string subject)
		{
			// BringToFront lifts the label above the module UIs, and Update paints it at once so
			// the text is visible before the work that follows on this thread.
			loadingLabel.Text = subject + Environment.NewLine + Resources.PleaseWaitTxt;
			loadingLabel.Visible = true;
			loadingLabel.BringToFront();
			loadingLabel.Update();
		}

		public void HideLoading()
		{
			loadingLabel.Visible = false;
		}

		public void AddConsole(Console console)
		{
			consoleTabControl.TabPages.Add(console);
		}

		public void SetActiveModuleMenuButton(string moduleId)
		{
			moduleBar.SelectButton(moduleId);
		}

		/// <summary>Opens the database file and lists it in the Window menu.</summary>
		public void OpenFileUsingName(string path)
		{
			AddDatabaseMenuItem(_controller.OpenFile(path));
		}

		/// <summary>A button in the module bar and the UI in the module panel, for each active module
		/// in the module manager's order.</summary>
		private void AddModuleButtons()
		{
			foreach (var id in ModuleManager.GetModuleIDs(true).OrderBy(ModuleManager.GetModuleOrder))
			{
				var module = ModuleManager.GetModule(id);
				// Modules whose icon is null, as the base class returns by default, get the field
				// icon.
				moduleBar.AddButton(id, module.ModuleName, module.ModuleIcon ?? Resources.field32);
				var moduleUI = module.GetModuleUI();
				moduleUI.Visible = false;
				moduleUI.Dock = DockStyle.Fill;
				modulePanel.Controls.Add(moduleUI);
				// Docked controls are laid out from the back of the z-order, so the toolstrip sent
				// to the back takes the top edge first and the UI brought to the front fills the
				// rest.
				moduleUI.BringToFront();
				var toolStrip = module.GetToolStrip();
				if (toolStrip != null)
				{
					toolStrip.Visible = false;
					toolStrip.Dock = DockStyle.Top;
					modulePanel.Controls.Add(toolStrip);
					toolStrip.SendToBack();
				}
			}
		}

		/// <summary>Lists the database in the Window menu; none when the displayed module kept it from opening.</summary>
		private void AddDatabaseMenuItem(OpenedDatabaseInfo databaseInfo)
		{
			if (databaseInfo == null)
			{
				return;
			}
			var item = new ToolStripMenuModuleItem(databaseInfo);
			// The item is read at click time, so after Save As replaces its DatabaseInfo the click
			// switches by the new key.
			item.Click += (sender, e) => _controller.ChangeDatabase(item.DatabaseInfo.DatabaseKey);
			windowToolStripMenuItem.DropDownItems.Add(item);
		}

		private ToolStripMenuModuleItem FindDatabaseMenuItem(string databaseKey)
		{
			// First throws when no item has the key; both callers run it inside a try, so that
			// case ends in their error box.
			return windowToolStripMenuItem.DropDownItems.OfType<ToolStripMenuModuleItem>()
				.First(item => item.DatabaseInfo.DatabaseKey == databaseKey);
		}

		private void FileToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
		{
			// Recomputed each time the menu opens, since Close and the two Save items need a
			// current database.
			var opened = _controller.IsAnyDatabaseOpened();
			closeToolStripMenuItem.Enabled = opened;
			saveToolStripMenuItem.Enabled = opened;
			saveAsToolStripMenuItem.Enabled = opened;
		}

		private void NewToolStripMenuItem_Click(object sender, EventArgs e)
		{
			using (var dialog = new NewFileDialog(_controller))
			{
				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					AddDatabaseMenuItem(dialog.CreatedDatabase);
				}
			}
		}

		private void OpenToolStripMenuItem_Click(object sender, EventArgs e)
		{
			using (var dialog = new OpenFileDialog { Filter = Resources.OpenMsiFileFilterTxt, Title = Resources.OpenMsiFileTxt })
			{
				if (dialog.ShowDialog(this) != DialogResult.OK)
				{
					return;
				}
				try
				{
					// Errors from the controller's OpenFile end here and are reported with the
					// chosen file name.
					OpenFileUsingName(dialog.FileName);
				}
				catch (Exception ex)
				{
					Logger.LogException(ex);
					MessageBox.Show(string.Format(Resources.OpenFileErrorMsg, dialog.FileName, ex.Message),
						Resources.ApplicationTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		private void CloseToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// The key is read before CloseFile, so the item removed belongs to the database that
			// was current when Close was chosen; a false result keeps the item.
			var databaseKey = _controller.CurrentDatabase.DatabaseKey;
			try
			{
				if (_controller.CloseFile())
				{
					windowToolStripMenuItem.DropDownItems.Remove(FindDatabaseMenuItem(databaseKey));
				}
			}
			catch (Exception ex)
			{
				Logger.LogException(ex);
				MessageBox.Show(string.Format(Resources.ClosingFileErrorMsg, ex.Message),
					Resources.ApplicationTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void SaveToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				_controller.SaveFile();
			}
			catch (Exception ex)
			{
				Logger.LogException(ex);
				MessageBox.Show(string.Format(Resources.SaveFileErrorMsg, ex.Message),
					Resources.SaveFileErrorTxt, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void SaveAsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			using (var dialog = new SaveFileDialog { Filter = Resources.OpenMsiFileFilterTxt })
			{
				if (dialog.ShowDialog(this) != DialogResult.OK)
				{
					return;
				}
				// Each catch sets its own text, the access and I/O cases naming the file; success
				// returns before the box is shown.
				string message;
				try
				{
					_controller.SaveAsFile(dialog.FileName);
					FindDatabaseMenuItem(_controller.CurrentDatabase.DatabaseKey).DatabaseInfo = _controller.CurrentDatabase;
					return;
				}
				catch (UnauthorizedAccessException ex)
				{
					Logger.LogException(ex);
					message = string.Format(Resources.UnableToRewriteFileAuthorizationMsg, dialog.FileName);
				}
				catch (IOException ex)
				{
					Logger.LogException(ex);
					message = string.Format(Resources.UnableToRewriteFileIOMsg, dialog.FileName);
				}
				catch (Exception ex)
				{
					Logger.LogException(ex);
					message = string.Format(Resources.RewriteErrorMsg, dialog.FileName) + Environment.NewLine + ex.Message;
				}
				MessageBox.Show(message,
					Resources.SaveFileErrorTxt, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void ExitToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void ModuleConfigurationToolStripMenuItem_Click(object sender, EventArgs e)
		{
			using (var dialog = new ModuleConfigurationDialog())
			{
				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					// The bar and panel are filled again by AddModuleButtons, in the order and
					// active set the dialog just saved.
					moduleBar.Clear(modulePanel);
					AddModuleButtons();
				}
			}
		}

		private void AboutToolStripMenuItem_Click(object sender, EventArgs e)
		{
			using (var aboutBox = new AboutBox())
			{
				aboutBox.ShowDialog(this);
			}
		}

		private void MainModuleView_Shown(object sender, EventArgs e)
		{
			_controller.CheckArguments();
		}

		private void MainModuleView_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Closing goes ahead only when the controller's OnApplicationClosing returns true.
			e.Cancel = !_controller.OnApplicationClosing();
		}
	}
}
