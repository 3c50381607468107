namespace Lanreren.MainModule.View
{
	partial class MainModuleView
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
			menuStrip = new System.Windows.Forms.MenuStrip();
			fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			fileToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
			saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			exitToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
			exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			windowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			moduleConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			statusStrip = new System.Windows.Forms.StatusStrip();
			actionStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
			infoStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
			modelModifiedCheckBox = new System.Windows.Forms.CheckBox();
			modelModifiedHost = new System.Windows.Forms.ToolStripControlHost(modelModifiedCheckBox);
			splitContainer = new System.Windows.Forms.SplitContainer();
			modulePanel = new System.Windows.Forms.Panel();
			loadingLabel = new System.Windows.Forms.Label();
			moduleBar = new Lanreren.MainModule.View.CustomControls.ModuleBar();
			consoleTabControl = new System.Windows.Forms.TabControl();
			menuStrip.SuspendLayout();
			statusStrip.SuspendLayout();
			splitContainer.Panel1.SuspendLayout();
			splitContainer.Panel2.SuspendLayout();
			splitContainer.SuspendLayout();
			modulePanel.SuspendLayout();
			SuspendLayout();
			// 
			// menuStrip
			// 
			menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				fileToolStripMenuItem, windowToolStripMenuItem, toolsToolStripMenuItem, helpToolStripMenuItem});
			menuStrip.Name = "menuStrip";
			// 
			// fileToolStripMenuItem
			// 
			fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				newToolStripMenuItem, openToolStripMenuItem, closeToolStripMenuItem, fileToolStripSeparator,
				saveToolStripMenuItem, saveAsToolStripMenuItem, exitToolStripSeparator, exitToolStripMenuItem});
			fileToolStripMenuItem.Name = "fileToolStripMenuItem";
			fileToolStripMenuItem.Text = "&File";
			fileToolStripMenuItem.DropDownOpening += new System.EventHandler(FileToolStripMenuItem_DropDownOpening);
			// 
			// newToolStripMenuItem
			// 
			newToolStripMenuItem.Name = "newToolStripMenuItem";
			newToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N;
			newToolStripMenuItem.Text = "&New...";
			newToolStripMenuItem.Click += new System.EventHandler(NewToolStripMenuItem_Click);
			// 
			// openToolStripMenuItem
			// 
			openToolStripMenuItem.Name = "openToolStripMenuItem";
			openToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O;
			openToolStripMenuItem.Text = "&Open...";
			openToolStripMenuItem.Click += new System.EventHandler(OpenToolStripMenuItem_Click);
			// 
			// closeToolStripMenuItem
			// 
			closeToolStripMenuItem.Name = "closeToolStripMenuItem";
			closeToolStripMenuItem.Text = "&Close";
			closeToolStripMenuItem.Click += new System.EventHandler(CloseToolStripMenuItem_Click);
			// 
			// saveToolStripMenuItem
			// 
			saveToolStripMenuItem.Name = "saveToolStripMenuItem";
			saveToolStripMenuItem.Text = "&Save";
			saveToolStripMenuItem.Click += new System.EventHandler(SaveToolStripMenuItem_Click);
			// 
			// saveAsToolStripMenuItem
			// 
			saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
			saveAsToolStripMenuItem.Text = "Save &As...";
			saveAsToolStripMenuItem.Click += new System.EventHandler(SaveAsToolStripMenuItem_Click);
			// 
			// exitToolStripMenuItem
			// 
			exitToolStripMenuItem.Name = "exitToolStripMenuItem";
			exitToolStripMenuItem.Text = "E&xit";
			exitToolStripMenuItem.Click += new System.EventHandler(ExitToolStripMenuItem_Click);
			// 
			// windowToolStripMenuItem
			// 
			windowToolStripMenuItem.Name = "windowToolStripMenuItem";
			windowToolStripMenuItem.Text = "&Window";
			// 
			// toolsToolStripMenuItem
			// 
			toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				moduleConfigurationToolStripMenuItem});
			toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
			toolsToolStripMenuItem.Text = "&Tools";
			// 
			// moduleConfigurationToolStripMenuItem
			// 
			moduleConfigurationToolStripMenuItem.Name = "moduleConfigurationToolStripMenuItem";
			moduleConfigurationToolStripMenuItem.Text = "&Module configuration...";
			moduleConfigurationToolStripMenuItem.Click += new System.EventHandler(ModuleConfigurationToolStripMenuItem_Click);
			// 
			// helpToolStripMenuItem
			// 
			helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				aboutToolStripMenuItem});
			helpToolStripMenuItem.Name = "helpToolStripMenuItem";
			helpToolStripMenuItem.Text = "&Help";
			// 
			// aboutToolStripMenuItem
			// 
			aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
			aboutToolStripMenuItem.Text = "&About...";
			aboutToolStripMenuItem.Click += new System.EventHandler(AboutToolStripMenuItem_Click);
			// 
			// statusStrip
			// 
			statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				actionStatusLabel, infoStatusLabel, modelModifiedHost});
			statusStrip.Name = "statusStrip";
			// 
			// actionStatusLabel
			// 
			actionStatusLabel.Name = "actionStatusLabel";
			actionStatusLabel.Spring = true;
			actionStatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// infoStatusLabel
			// 
			infoStatusLabel.Name = "infoStatusLabel";
			// 
			// modelModifiedCheckBox
			// 
			modelModifiedCheckBox.AutoCheck = false;
			modelModifiedCheckBox.BackColor = System.Drawing.Color.Transparent;
			modelModifiedCheckBox.Name = "modelModifiedCheckBox";
			modelModifiedCheckBox.Text = "Modified";
			// 
			// splitContainer
			// 
			splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			splitContainer.Name = "splitContainer";
			splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
			splitContainer.Panel1.Controls.Add(modulePanel);
			splitContainer.Panel1.Controls.Add(moduleBar);
			splitContainer.Panel2.Controls.Add(consoleTabControl);
			splitContainer.Size = new System.Drawing.Size(784, 515);
			splitContainer.SplitterDistance = 340;
			// 
			// modulePanel
			// 
			modulePanel.Controls.Add(loadingLabel);
			modulePanel.Dock = System.Windows.Forms.DockStyle.Fill;
			modulePanel.Name = "modulePanel";
			// 
			// loadingLabel
			// 
			loadingLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			loadingLabel.Name = "loadingLabel";
			loadingLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			loadingLabel.Visible = false;
			// 
			// moduleBar
			// 
			moduleBar.Dock = System.Windows.Forms.DockStyle.Left;
			moduleBar.Name = "moduleBar";
			moduleBar.Size = new System.Drawing.Size(180, 340);
			// 
			// consoleTabControl
			// 
			consoleTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			consoleTabControl.Name = "consoleTabControl";
			// 
			// MainModuleView
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(784, 561);
			Controls.Add(splitContainer);
			Controls.Add(statusStrip);
			Controls.Add(menuStrip);
			MainMenuStrip = menuStrip;
			Name = "MainModuleView";
			StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			FormClosing += new System.Windows.Forms.FormClosingEventHandler(MainModuleView_FormClosing);
			Shown += new System.EventHandler(MainModuleView_Shown);
			menuStrip.ResumeLayout(false);
			menuStrip.PerformLayout();
			statusStrip.ResumeLayout(false);
			statusStrip.PerformLayout();
			splitContainer.Panel1.ResumeLayout(false);
			splitContainer.Panel2.ResumeLayout(false);
			splitContainer.ResumeLayout(false);
			modulePanel.ResumeLayout(false);
			ResumeLayout(false);
			PerformLayout();
		}

		private System.Windows.Forms.MenuStrip menuStrip;
		private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator fileToolStripSeparator;
		private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator exitToolStripSeparator;
		private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem windowToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem moduleConfigurationToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
		private System.Windows.Forms.StatusStrip statusStrip;
		private System.Windows.Forms.ToolStripStatusLabel actionStatusLabel;
		private System.Windows.Forms.ToolStripStatusLabel infoStatusLabel;
		private System.Windows.Forms.CheckBox modelModifiedCheckBox;
		private System.Windows.Forms.ToolStripControlHost modelModifiedHost;
		private System.Windows.Forms.SplitContainer splitContainer;
		private System.Windows.Forms.Panel modulePanel;
		private System.Windows.Forms.Label loadingLabel;
		private Lanreren.MainModule.View.CustomControls.ModuleBar moduleBar;
		private System.Windows.Forms.TabControl consoleTabControl;
	}
}
