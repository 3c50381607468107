namespace Lanreren.MainModule.View
{
	partial class AboutBox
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
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutBox));
			tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			logoPictureBox = new System.Windows.Forms.PictureBox();
			labelProductName = new System.Windows.Forms.Label();
			labelVersion = new System.Windows.Forms.Label();
			labelCopyright = new System.Windows.Forms.Label();
			labelCompanyName = new System.Windows.Forms.Label();
			textBoxDescription = new System.Windows.Forms.TextBox();
			okButton = new System.Windows.Forms.Button();
			tableLayoutPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(logoPictureBox)).BeginInit();
			SuspendLayout();
			// 
			// tableLayoutPanel
			// 
			resources.ApplyResources(tableLayoutPanel, "tableLayoutPanel");
			tableLayoutPanel.Controls.Add(logoPictureBox, 0, 0);
			tableLayoutPanel.Controls.Add(labelProductName, 1, 0);
			tableLayoutPanel.Controls.Add(labelVersion, 1, 1);
			tableLayoutPanel.Controls.Add(labelCopyright, 1, 2);
			tableLayoutPanel.Controls.Add(labelCompanyName, 1, 3);
			tableLayoutPanel.Controls.Add(textBoxDescription, 1, 4);
			tableLayoutPanel.Controls.Add(okButton, 1, 5);
			tableLayoutPanel.Name = "tableLayoutPanel";
			// 
			// logoPictureBox
			// 
			resources.ApplyResources(logoPictureBox, "logoPictureBox");
			logoPictureBox.Name = "logoPictureBox";
			tableLayoutPanel.SetRowSpan(logoPictureBox, 6);
			logoPictureBox.TabStop = false;
			// 
			// labelProductName
			// 
			resources.ApplyResources(labelProductName, "labelProductName");
			labelProductName.MaximumSize = new System.Drawing.Size(0, 17);
			labelProductName.Name = "labelProductName";
			// 
			// labelVersion
			// 
			resources.ApplyResources(labelVersion, "labelVersion");
			labelVersion.MaximumSize = new System.Drawing.Size(0, 17);
			labelVersion.Name = "labelVersion";
			// 
			// labelCopyright
			// 
			resources.ApplyResources(labelCopyright, "labelCopyright");
			labelCopyright.MaximumSize = new System.Drawing.Size(0, 17);
			labelCopyright.Name = "labelCopyright";
			// 
			// labelCompanyName
			// 
			resources.ApplyResources(labelCompanyName, "labelCompanyName");
			labelCompanyName.MaximumSize = new System.Drawing.Size(0, 17);
			labelCompanyName.Name = "labelCompanyName";
			// 
			// textBoxDescription
			// 
			resources.ApplyResources(textBoxDescription, "textBoxDescription");
			textBoxDescription.Name = "textBoxDescription";
			textBoxDescription.ReadOnly = true;
			textBoxDescription.TabStop = false;
			// 
			// okButton
			// 
			resources.ApplyResources(okButton, "okButton");
			okButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			okButton.Name = "okButton";
			// 
			// AboutBox
			// 
			AcceptButton = okButton;
			resources.ApplyResources(this, "$this");
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			CancelButton = okButton;
			Controls.Add(tableLayoutPanel);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			KeyPreview = true;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "AboutBox";
			ShowIcon = false;
			ShowInTaskbar = false;
			tableLayoutPanel.ResumeLayout(false);
			tableLayoutPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(logoPictureBox)).EndInit();
			ResumeLayout(false);
		}

		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
		private System.Windows.Forms.PictureBox logoPictureBox;
		private System.Windows.Forms.Label labelProductName;
		private System.Windows.Forms.Label labelVersion;
		private System.Windows.Forms.Label labelCopyright;
		private System.Windows.Forms.Label labelCompanyName;
		private System.Windows.Forms.TextBox textBoxDescription;
		private System.Windows.Forms.Button okButton;
	}
}
