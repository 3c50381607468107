/*
 * Collects a template, a file name and a folder, keeping OK enabled only while all three are
 * usable. On OK the name gets an .msi extension if needed, an existing file is deleted once the
 * user agrees, and the controller creates the database, whose info is kept in CreatedDatabase. The
 * dialog closes only when that succeeds; a refusal or an error leaves it open.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Lanreren.MainModule.Controller;
using Lanreren.MainModule.View.CustomControls;
using Lanreren.Properties;

namespace Lanreren.MainModule.GUI
{
	/// <summary>Creates a new database from one of the templates.</summary>
	internal partial class NewFileDialog : Form
	{
		private readonly MainModuleController _controller;

		public NewFileDialog(MainModuleController controller)
		{
			_controller = controller;
			InitializeComponent();
			templatesLabel.Text = Resources.DatabaseTemplatesTxt;
			// Each item carries its template and, in Tag, the description that InputChanged shows.
			templateListView.Items.Add(new TemplateListViewItem(Resources.EmptyTxt, 0)
				{ Template = NewFileTemplate.Empty, Tag = Resources.EmptyDbDescriptionTxt });
			templateListView.Items.Add(new TemplateListViewItem(Resources.SchemaTxt, 0)
				{ Template = NewFileTemplate.Schema, Tag = Resources.SchemaDbDecriptionTxt });
			templateListView.Items.Add(new TemplateListViewItem(Resources.HelloWorldTxt, 0)
				{ Template = NewFileTemplate.UISample, Tag = Resources.HelloWorldDbDescriptionTxt });
			templateListView.Items[0].Selected = true;
			folderTextBox.Text = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
		}

		/// <summary>The database created when the dialog was closed with OK.</summary>
		public OpenedDatabaseInfo CreatedDatabase { get; private set; }

		private TemplateListViewItem SelectedTemplate
		{
			get
			{
				return templateListView.SelectedItems.Count > 0 ?
					(TemplateListViewItem)templateListView.SelectedItems[0] : null;
			}
		}

		private void InputChanged(object sender, EventArgs e)
		{
			descriptionLabel.Text = SelectedTemplate != null ? (string)SelectedTemplate.Tag : "";
			// OK needs a selected template, a name that is not blank after trimming, and an
			// existing folder; a name of only spaces keeps it disabled.
			okButton.Enabled = SelectedTemplate != null && nameTextBox.Text.Trim().Length > 0
				&& Directory.Exists(folderTextBox.Text);
		}

		private void BrowseButton_Click(object sender, EventArgs e)
		{
			using (var dialog = new FolderBrowserDialog { SelectedPath = folderTextBox.Text })
			{
				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					folderTextBox.Text = dialog.SelectedPath;
				}
			}
		}

		private void OkButton_Click(object sender, EventArgs e)
		{
			var name = nameTextBox.Text.Trim();
			// The check ignores case: "Setup.MSI" stays as typed, while "setup" becomes
			// "setup.msi".
			if (!name.ToLower().EndsWith(".msi"))
			{
				name += ".msi";
			}
			var filePath = Path.Combine(folderTextBox.Text, name);
			try
			{
				if (File.Exists(filePath))
				{
					if (MessageBox.Show(string.Format(Resources.FileExistMsg, filePath), Resources.FileExistTxt,
						MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
					{
						return;
					}
					File.Delete(filePath);
				}
				// The controller gets the name and the folder separately, not the combined path.
				CreatedDatabase = _controller.CreateNewFile(name, folderTextBox.Text, SelectedTemplate.Template);
			}
			catch (Exception ex)
			{
				Logger.LogException(ex);
				MessageBox.Show(string.Format(Resources.RewriteErrorMsg, filePath) + Environment.NewLine + ex.Message,
					Resources.ApplicationTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			// Only reached on success; the OK button has no DialogResult of its own, so this is
			// what closes the dialog.
			DialogResult = DialogResult.OK;
		}
	}
}
