/*
 * List view entry that carries a NewFileTemplate alongside its displayed name and image index.
 */
using System.Windows.Forms;
using Lanreren.MainModule.Controller;

namespace Lanreren.MainModule.View.CustomControls
{
	public class TemplateListViewItem : ListViewItem
	{
		public NewFileTemplate Template { get; set; }

		public TemplateListViewItem()
		{
		}

		public TemplateListViewItem(string name, int position) : base(name, position)
		{
		}
	}
}
