using System.Collections.Generic;
using System.Windows.Forms;
using ApplicationInterface;

namespace Lanreren
{
	/// <summary>Tab page that shows the rows of one console. The rows stay in its ConsoleProxy:
	/// the grid asks for them in virtual mode.</summary>
	public class Console : TabPage
	{
		private readonly ConsoleProxy _proxy;
		private readonly DataGridView _grid;

		public Console(string name, IList<ConsoleColumnDefinition> columnDefinitions, ConsoleProxy proxy)
		{
			_proxy = proxy;
			Text = name;
			Name = name;
			_grid = new DataGridView
			{
				Dock = DockStyle.Fill,
				VirtualMode = true,
				ReadOnly = true,
				AllowUserToAddRows = false,
				AllowUserToDeleteRows = false,
				RowHeadersVisible = false,
				SelectionMode = DataGridViewSelectionMode.FullRowSelect
			};
			foreach (var definition in columnDefinitions)
			{
				_grid.Columns.Add(new DataGridViewTextBoxColumn
				{
					HeaderText = definition.Header,
					Width = definition.Width,
					AutoSizeMode = definition.AutoSizeMode
				});
			}
			_grid.CellValueNeeded += (sender, e) => _proxy.LoadCellValue(e);
			_grid.CellDoubleClick += (sender, e) => _proxy.JumpFromCell(e);
			Controls.Add(_grid);

			ContextMenuStrip = new ContextMenuStrip();
			ContextMenuStrip.Items.Add("&Close", null, (sender, e) => Close());
			_grid.ContextMenuStrip = ContextMenuStrip;
		}

		/// <summary>A row was written to the proxy.</summary>
		public void RowAdded()
		{
			_grid.RowCount++;
		}

		/// <summary>The proxy dropped all its rows.</summary>
		public void RowsCleared()
		{
			_grid.RowCount = 0;
		}

		/// <summary>Removes the console from its tab; the next row written brings it back.</summary>
		public void Close()
		{
			var tabControl = Parent as TabControl;
			if (tabControl != null)
			{
				tabControl.SelectedIndex = 0;
				tabControl.TabPages.Remove(this);
			}
			_proxy.ConsoleClosed();
			Dispose();
		}
	}
}
