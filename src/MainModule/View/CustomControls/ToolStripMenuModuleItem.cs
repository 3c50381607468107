/*
 * Menu item tied to an opened database. Setting DatabaseInfo shows the file name as the item's
 * text and the full path as its tooltip.
 */
using System.Windows.Forms;
using Lanreren.MainModule.Controller;

namespace Lanreren.MainModule.View.CustomControls
{
	class ToolStripMenuModuleItem : ToolStripMenuItem
	{
		private OpenedDatabaseInfo _databaseInfo;

		public OpenedDatabaseInfo DatabaseInfo
		{
			get { return _databaseInfo; }
			set
			{
				_databaseInfo = value;
				Text = _databaseInfo.FileName;
				ToolTipText = _databaseInfo.FilePath;
			}
		}

		public ToolStripMenuModuleItem(OpenedDatabaseInfo databaseInfo)
		{
			DatabaseInfo = databaseInfo;
		}
	}
}
