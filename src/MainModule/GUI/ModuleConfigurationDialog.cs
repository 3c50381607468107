/*
 * Lists modules in their stored order as grid rows, lets Up and Down move the current row, and on
 * OK saves each row with its position as its order.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Lanreren.MainModule.View.CustomControls;

namespace Lanreren.MainModule.GUI
{
	/// <summary>Sets which modules are active and their order in the module bar.</summary>
	internal partial class ModuleConfigurationDialog : Form
	{
		private readonly BindingList<ModuleConfigurationDataBinding> _modules;

		public ModuleConfigurationDialog()
		{
			InitializeComponent();
			_modules = new BindingList<ModuleConfigurationDataBinding>(ModuleManager.GetModuleIDs(false)
				.OrderBy(ModuleManager.GetModuleOrder)
				.Select(id => new ModuleConfigurationDataBinding(id))
				.ToList());
			// Only the designer's columns show, each bound through its DataPropertyName value.
			moduleGridView.AutoGenerateColumns = false;
			moduleGridView.DataSource = _modules;
		}

		private void MoveSelectedModule(int offset)
		{
			if (moduleGridView.CurrentRow == null)
			{
				return;
			}
			// With rows [A, B, C], B current and offset 1, B is removed and reinserted at 2,
			// giving [A, C, B]; moves past either end are ignored.
			var index = moduleGridView.CurrentRow.Index;
			if (index + offset < 0 || index + offset >= _modules.Count)
			{
				return;
			}
			var module = _modules[index];
			_modules.RemoveAt(index);
			_modules.Insert(index + offset, module);
			moduleGridView.CurrentCell = moduleGridView.Rows[index + offset].Cells[nameColumn.Index];
		}

		private void UpButton_Click(object sender, EventArgs e)
		{
			MoveSelectedModule(-1);
		}

		private void DownButton_Click(object sender, EventArgs e)
		{
			MoveSelectedModule(1);
		}

		private void OkButton_Click(object sender, EventArgs e)
		{
			// Commits a pending Active checkbox edit first; orders then run 0, 1, 2 from the top.
			moduleGridView.EndEdit();
			for (var order = 0; order < _modules.Count; order++)
			{
				_modules[order].Order = order;
				_modules[order].SaveData();
			}
		}
	}
}
