namespace Lanreren.MainModule.View
{
	partial class FatalErrorDialog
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
			messageLabel = new System.Windows.Forms.Label();
			detailsTextBox = new System.Windows.Forms.TextBox();
			detailsButton = new System.Windows.Forms.Button();
			okButton = new System.Windows.Forms.Button();
			SuspendLayout();
			// 
			// messageLabel
			// 
			messageLabel.Location = new System.Drawing.Point(12, 12);
			messageLabel.Name = "messageLabel";
			messageLabel.Size = new System.Drawing.Size(460, 40);
			// 
			// detailsTextBox
			// 
			detailsTextBox.Location = new System.Drawing.Point(12, 90);
			detailsTextBox.Multiline = true;
			detailsTextBox.Name = "detailsTextBox";
			detailsTextBox.ReadOnly = true;
			detailsTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			detailsTextBox.Size = new System.Drawing.Size(460, 200);
			detailsTextBox.Visible = false;
			// 
			// detailsButton
			// 
			detailsButton.Location = new System.Drawing.Point(12, 58);
			detailsButton.Name = "detailsButton";
			detailsButton.Size = new System.Drawing.Size(110, 23);
			detailsButton.Click += new System.EventHandler(DetailsButton_Click);
			// 
			// okButton
			// 
			okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			okButton.Location = new System.Drawing.Point(397, 58);
			okButton.Name = "okButton";
			okButton.Size = new System.Drawing.Size(75, 23);
			okButton.Text = "&OK";
			// 
			// FatalErrorDialog
			// 
			AcceptButton = okButton;
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(484, 90);
			Controls.Add(messageLabel);
			Controls.Add(detailsTextBox);
			Controls.Add(detailsButton);
			Controls.Add(okButton);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "FatalErrorDialog";
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			ResumeLayout(false);
			PerformLayout();
		}

		private System.Windows.Forms.Label messageLabel;
		private System.Windows.Forms.TextBox detailsTextBox;
		private System.Windows.Forms.Button detailsButton;
		private System.Windows.Forms.Button okButton;
	}
}
