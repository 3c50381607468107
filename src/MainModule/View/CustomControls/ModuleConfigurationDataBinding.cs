/*
 * Wraps one loaded module for an editable settings list, exposing its name, file name and icon,
 * with a fallback image when it has none, plus editable Active and Order values. SaveData pushes
 * both back through ModuleManager, which also stores them in the configuration.
 */
#region

using System.Drawing;
using ApplicationInterface;
using Lanreren.Properties;

#endregion

namespace Lanreren.MainModule.View.CustomControls
{
	internal class ModuleConfigurationDataBinding
	{
		private readonly ModuleBase _module;
		private readonly string _moduleId;

		public ModuleConfigurationDataBinding(string moduleId)
		{
			_moduleId = moduleId;
			// GetModule throws if the id is unknown.
			_module = ModuleManager.GetModule(moduleId);
			Active = ModuleManager.IsModuleActive(moduleId);
		}

		public bool Active { get; set; }

		public Image Icon
		{
			get
			{
				if (_module.ModuleIcon != null)
					return _module.ModuleIcon;
				return Resources.field32;
			}
		}

		public string Name
		{
			get { return _module.ModuleName; }
		}

		public string FileName
		{
			get { return _module.FileName; }
		}

		public int Order { get; set; }

		/// <summary>
		/// Order is written even when unchanged.
		/// </summary>
		public void SaveData()
		{
			if (Active)
				ModuleManager.SetModuleActive(_moduleId);
			else
				ModuleManager.SetModuleInActive(_moduleId);
			ModuleManager.SetModuleOrder(_moduleId, Order);
		}
	}
}
