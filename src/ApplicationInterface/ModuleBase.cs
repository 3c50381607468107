using System.Drawing;
using System.Windows.Forms;

namespace ApplicationInterface
{
	public enum SaveState
	{
		Saved,
		NotSaved
	}

	/// <summary>Base of every module (plug-in) that the program loads from its modules folder.</summary>
	public abstract class ModuleBase
	{
		protected ModuleBase(LanrerenServiceContainer services)
		{
			Services = services;
		}

		protected LanrerenServiceContainer Services { get; private set; }

		/// <summary>Name of the module's DLL file, set when it is loaded.</summary>
		public string FileName { get; set; }

		public abstract string ModuleName { get; }

		public virtual Image ModuleIcon
		{
			get { return null; }
		}

		public abstract bool LoadModule();

		public abstract void UnloadModule();

		public abstract SaveState SaveData();

		public abstract Control GetModuleUI();

		public virtual ToolStrip GetToolStrip()
		{
			return null;
		}
	}
}
