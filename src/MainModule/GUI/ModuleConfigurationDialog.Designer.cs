namespace Lanreren.MainModule.GUI
{
	partial class ModuleConfigurationDialog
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
			moduleGridView = new System.Windows.Forms.DataGridView();
			iconColumn = new System.Windows.Forms.DataGridViewImageColumn();
			nameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			fileNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			activeColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			upButton = new System.Windows.Forms.Button();
			downButton = new System.Windows.Forms.Button();
			okButton = new System.Windows.Forms.Button();
			cancelButton = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(moduleGridView)).BeginInit();
			SuspendLayout();
			// 
			// moduleGridView
			// 
			moduleGridView.AllowUserToAddRows = false;
			moduleGridView.AllowUserToDeleteRows = false;
			moduleGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
				iconColumn, nameColumn, fileNameColumn, activeColumn});
			moduleGridView.Location = new System.Drawing.Point(12, 12);
			moduleGridView.MultiSelect = false;
			moduleGridView.Name = "moduleGridView";
			moduleGridView.RowHeadersVisible = false;
			moduleGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			moduleGridView.Size = new System.Drawing.Size(460, 200);
			// 
			// iconColumn
			// 
			iconColumn.DataPropertyName = "Icon";
			iconColumn.HeaderText = "";
			iconColumn.Name = "iconColumn";
			iconColumn.ReadOnly = true;
			iconColumn.Width = 40;
			// 
			// nameColumn
			// 
			nameColumn.DataPropertyName = "Name";
			nameColumn.HeaderText = "Module";
			nameColumn.Name = "nameColumn";
			nameColumn.ReadOnly = true;
			nameColumn.Width = 180;
			// 
			// fileNameColumn
			// 
			fileNameColumn.DataPropertyName = "FileName";
			fileNameColumn.HeaderText = "File";
			fileNameColumn.Name = "fileNameColumn";
			fileNameColumn.ReadOnly = true;
			fileNameColumn.Width = 170;
			// 
			// activeColumn
			// 
			activeColumn.DataPropertyName = "Active";
			activeColumn.HeaderText = "Active";
			activeColumn.Name = "activeColumn";
			activeColumn.Width = 50;
			// 
			// upButton
			// 
			upButton.Location = new System.Drawing.Point(12, 222);
			upButton.Name = "upButton";
			upButton.Size = new System.Drawing.Size(75, 23);
			upButton.Text = "&Up";
			upButton.Click += new System.EventHandler(UpButton_Click);
			// 
			// downButton
			// 
			downButton.Location = new System.Drawing.Point(93, 222);
			downButton.Name = "downButton";
			downButton.Size = new System.Drawing.Size(75, 23);
			downButton.Text = "&Down";
			downButton.Click += new System.EventHandler(DownButton_Click);
			// 
			// okButton
			// 
			okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			okButton.Location = new System.Drawing.Point(316, 222);
			okButton.Name = "okButton";
			okButton.Size = new System.Drawing.Size(75, 23);
			okButton.Text = "&OK";
			okButton.Click += new System.EventHandler(OkButton_Click);
			// 
			// cancelButton
			// 
			cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			cancelButton.Location = new System.Drawing.Point(397, 222);
			cancelButton.Name = "cancelButton";
			cancelButton.Size = new System.Drawing.Size(75, 23);
			cancelButton.Text = "&Cancel";
			// 
			// ModuleConfigurationDialog
			// 
			AcceptButton = okButton;
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			CancelButton = cancelButton;
			ClientSize = new System.Drawing.Size(484, 257);
			Controls.Add(moduleGridView);
			Controls.Add(upButton);
			Controls.Add(downButton);
			Controls.Add(okButton);
			Controls.Add(cancelButton);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "ModuleConfigurationDialog";
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			Text = "Module configuration";
			((System.ComponentModel.ISupportInitialize)(moduleGridView)).EndInit();
			ResumeLayout(false);
		}

		private System.Windows.Forms.DataGridView moduleGridView;
		private System.Windows.Forms.DataGridViewImageColumn iconColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn nameColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn fileNameColumn;
		private System.Windows.Forms.DataGridViewCheckBoxColumn activeColumn;
		private System.Windows.Forms.Button upButton;
		private System.Windows.Forms.Button downButton;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
	}
}
