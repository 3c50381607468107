namespace Lanreren.MainModule.GUI
{
	partial class NewFileDialog
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			templatesLabel = new System.Windows.Forms.Label();
			templateListView = new System.Windows.Forms.ListView();
			descriptionLabel = new System.Windows.Forms.Label();
			nameLabel = new System.Windows.Forms.Label();
			nameTextBox = new System.Windows.Forms.TextBox();
			folderLabel = new System.Windows.Forms.Label();
			folderTextBox = new System.Windows.Forms.TextBox();
			browseButton = new System.Windows.Forms.Button();
			okButton = new System.Windows.Forms.Button();
			cancelButton = new System.Windows.Forms.Button();
			SuspendLayout();
			// 
			// templatesLabel
			// 
			templatesLabel.AutoSize = true;
			templatesLabel.Location = new System.Drawing.Point(12, 9);
			templatesLabel.Name = "templatesLabel";
			// 
			// templateListView
			// 
			templateListView.HideSelection = false;
			templateListView.Location = new System.Drawing.Point(12, 28);
			templateListView.MultiSelect = false;
			templateListView.Name = "templateListView";
			templateListView.Size = new System.Drawing.Size(150, 120);
			templateListView.View = System.Windows.Forms.View.List;
			templateListView.SelectedIndexChanged += new System.EventHandler(InputChanged);
			// 
			// descriptionLabel
			// 
			descriptionLabel.Location = new System.Drawing.Point(175, 28);
			descriptionLabel.Name = "descriptionLabel";
			descriptionLabel.Size = new System.Drawing.Size(245, 120);
			// 
			// nameLabel
			// 
			nameLabel.AutoSize = true;
			nameLabel.Location = new System.Drawing.Point(12, 162);
			nameLabel.Name = "nameLabel";
			nameLabel.Text = "File &name:";
			// 
			// nameTextBox
			// 
			nameTextBox.Location = new System.Drawing.Point(80, 159);
			nameTextBox.Name = "nameTextBox";
			nameTextBox.Size = new System.Drawing.Size(340, 20);
			nameTextBox.TextChanged += new System.EventHandler(InputChanged);
			// 
			// folderLabel
			// 
			folderLabel.AutoSize = true;
			folderLabel.Location = new System.Drawing.Point(12, 191);
			folderLabel.Name = "folderLabel";
			folderLabel.Text = "&Folder:";
			// 
			// folderTextBox
			// 
			folderTextBox.Location = new System.Drawing.Point(80, 188);
			folderTextBox.Name = "folderTextBox";
			folderTextBox.Size = new System.Drawing.Size(305, 20);
			folderTextBox.TextChanged += new System.EventHandler(InputChanged);
			// 
			// browseButton
			// 
			browseButton.Location = new System.Drawing.Point(390, 186);
			browseButton.Name = "browseButton";
			browseButton.Size = new System.Drawing.Size(30, 23);
			browseButton.Text = "...";
			browseButton.Click += new System.EventHandler(BrowseButton_Click);
			// 
			// okButton
			// 
			okButton.Enabled = false;
			okButton.Location = new System.Drawing.Point(264, 222);
			okButton.Name = "okButton";
			okButton.Size = new System.Drawing.Size(75, 23);
			okButton.Text = "&OK";
			okButton.Click += new System.EventHandler(OkButton_Click);
			// 
			// cancelButton
			// 
			cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			cancelButton.Location = new System.Drawing.Point(345, 222);
			cancelButton.Name = "cancelButton";
			cancelButton.Size = new System.Drawing.Size(75, 23);
			cancelButton.Text = "&Cancel";
			// 
			// NewFileDialog
			// 
			AcceptButton = okButton;
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			CancelButton = cancelButton;
			ClientSize = new System.Drawing.Size(432, 257);
			Controls.Add(templatesLabel);
			Controls.Add(templateListView);
			Controls.Add(descriptionLabel);
			Controls.Add(nameLabel);
			Controls.Add(nameTextBox);
			Controls.Add(folderLabel);
			Controls.Add(folderTextBox);
			Controls.Add(browseButton);
			Controls.Add(okButton);
			Controls.Add(cancelButton);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "NewFileDialog";
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			Text = "New file";
			ResumeLayout(false);
			PerformLayout();
		}

		private System.Windows.Forms.Label templatesLabel;
		private System.Windows.Forms.ListView templateListView;
		private System.Windows.Forms.Label descriptionLabel;
		private System.Windows.Forms.Label nameLabel;
		private System.Windows.Forms.TextBox nameTextBox;
		private System.Windows.Forms.Label folderLabel;
		private System.Windows.Forms.TextBox folderTextBox;
		private System.Windows.Forms.Button browseButton;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
	}
}
