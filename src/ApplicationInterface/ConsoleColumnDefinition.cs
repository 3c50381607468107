/*
 * Description of one console grid column: its header text, width and WinForms auto-size mode, all
 * set by the constructor.
 */
using System.Windows.Forms;

namespace ApplicationInterface
{
	public class ConsoleColumnDefinition
	{
		public ConsoleColumnDefinition(string header, int width, DataGridViewAutoSizeColumnMode autoSizeMode)
		{
			Header = header;
			Width = width;
			AutoSizeMode = autoSizeMode;
		}

		public string Header { get; private set; }

		public int Width { get; private set; }

		public DataGridViewAutoSizeColumnMode AutoSizeMode { get; private set; }
	}
}
