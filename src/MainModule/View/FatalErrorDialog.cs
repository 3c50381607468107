/*
 * Shows an error's first line as the message and the full text in a hidden details box that a
 * button toggles.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Lanreren.Properties;

namespace Lanreren.MainModule.View
{
	internal partial class FatalErrorDialog : Form
	{
		public FatalErrorDialog()
		{
			InitializeComponent();
			Text = Resources.ApplicationTitle;
			detailsButton.Text = Resources.ShowDetailsTxt;
		}

		/// <summary>The error: its first line is the message, the whole text the details.</summary>
		public string FatalErrorInformation
		{
			set
			{
				messageLabel.Text = value.Split(new[] { '\r', '\n' })[0];
				detailsTextBox.Text = value;
			}
		}

		private void DetailsButton_Click(object sender, EventArgs e)
		{
			detailsTextBox.Visible = !detailsTextBox.Visible;
			// The hidden height is the box's top, 90, matching the designer size; the shown height
			// is 90 + 200 + 12 = 302.
			ClientSize = new Size(ClientSize.Width, detailsTextBox.Visible ? detailsTextBox.Bottom + 12 : detailsTextBox.Top);
			detailsButton.Text = detailsTextBox.Visible ? Resources.HideDetailsTxt : Resources.ShowDetailsTxt;
		}
	}
}
