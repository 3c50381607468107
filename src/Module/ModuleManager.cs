/*
 * Discovers plugin DLLs in the module directory next to the executable and instantiates one module
 * from each. Each module is kept under its DLL file name together with a status. Active flags and
 * order are read from the "ModulesActive" and "ModulesOrder" configuration dictionaries, and every
 * setter writes them back. Init must run before LoadModules and the setters, since they read
 * _moduleManagerConfiguration. Lookups by id index the dictionary, so an unknown id throws
 * KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ApplicationInterface;
using MSIDatabaseAccess.MSIDataModel;
using Lanreren.MainModule.Controller;

namespace Lanreren
{
	internal static class ModuleManager
	{
		private const string ConfigurationModuleOrderTagName = "ModulesOrder";
		private const string ConfigurationModuleActiveTagName = "ModulesActive";
		private static readonly LoggerProxy _logger = new LoggerProxy("Module Manager");
		/// <summary>
		/// Keyed by DLL file name; LoadModuleObject sets Module.FileName to the same name, so id
		/// and FileName match.
		/// </summary>
		private static readonly Dictionary<string, ModulePair> _modules = new Dictionary<string, ModulePair>();
		private static ModuleConfiguration _moduleManagerConfiguration;

		public static void Init(ModuleConfiguration configuration)
		{
			_moduleManagerConfiguration = configuration;
		}

		public static ModuleBase GetModule(string moduleId)
		{
			return _modules[moduleId].Module;
		}

		public static ModuleStatus GetModuleStatus(string moduleId)
		{
			return _modules[moduleId].Status;
		}

		/// <summary>
		/// Returns bare file names, not full paths. Any failure is treated as a missing directory,
		/// which is then created, and an empty list is returned.
		/// </summary>
		private static string[] LoadModuleFileList(string directory)
		{
			var dir = new DirectoryInfo(directory);
			try
			{
				FileInfo[] dllFiles = dir.GetFiles("*.dll");
				var dllList = new List<string>();
				foreach (FileInfo dllFile in dllFiles)
				{
					dllList.Add(dllFile.Name);
				}
				return dllList.ToArray();
			}
			catch (Exception)
			{
				_logger.LogMessage(LoggerMessageType.Warning, "Module directory does not exist, will try to create one.");
				dir.Create();
				return new string[0];
			}
		}


		/// <summary>
		/// Uses the first exported type deriving from ModuleBase; IsSubclassOf excludes ModuleBase
		/// itself. The type needs a constructor taking the service container. Each DLL gets its own
		/// configuration, created on first load.
		/// </summary>
		private static ModuleBase LoadModuleObject(string directory, string dllFile)
		{
			Assembly asm = Assembly.LoadFrom(Path.Combine(directory, dllFile));
			Type[] types = asm.GetExportedTypes();

			foreach (Type type in types)
			{
				if (type.IsSubclassOf(typeof (ModuleBase)))
				{
					ILogger logger = new LoggerProxy();

					ModuleConfiguration configuration;
					if (Configuration.Instance.ExistModuleConfiguration(dllFile))
						configuration = Configuration.Instance.GetModuleConfiguration(dllFile);
					else
						configuration = Configuration.Instance.CreateModuleConfiguration(dllFile);

					// LanrerenServiceContainer uses static controller instances
					var container = new LanrerenServiceContainer(
										MainModuleController.Instance,
										logger,
										configuration,
										ModelManager.Instance,
                                        ConsoleManager.Instance,
                                        ModelManager.Instance);

					var module = (Activator.CreateInstance(type, container) as ModuleBase);
					module.FileName = dllFile;
					return module;
				}
			}
			// Reached when no exported type qualifies; LoadModules catches it and reports the DLL.
			throw new MissingMemberException("Given DLL does not contain a module.");
		}

		public static void LoadModules()
		{
			var order = new Dictionary<string, int>();
			var active = new Dictionary<string, bool>();
			// Missing dictionaries stay empty, so modules keep the ModuleStatus defaults.
			if (_moduleManagerConfiguration.Exists(ConfigurationModuleOrderTagName))
			{
				order = _moduleManagerConfiguration[ConfigurationModuleOrderTagName] as Dictionary<string, int>;
			}
			if (_moduleManagerConfiguration.Exists(ConfigurationModuleActiveTagName))
			{
				active = _moduleManagerConfiguration[ConfigurationModuleActiveTagName] as Dictionary<string, bool>;
			}

			string executingDirectory =
				Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), ApplicationConstants.ModuleDirectoryName);
			string[] moduleFiles = LoadModuleFileList(executingDirectory);
			foreach (string moduleFile in moduleFiles)
			{
				try
				{
					ModuleBase module = LoadModuleObject(executingDirectory, moduleFile);
					var status = new ModuleStatus();
					int loadOrder;
					if (order.TryGetValue(moduleFile, out loadOrder))
						status.Order = loadOrder;
					bool loadActive;
					if (active.TryGetValue(moduleFile, out loadActive))
						status.Active = loadActive;
					// Add throws on a duplicate file name; like any failure here it is caught,
					// shown and skipped.
					_modules.Add(moduleFile, new ModulePair(module, status));
					Logger.LogMessage(LoggerMessageType.Info, "Module loaded: " + moduleFile);
				}
				catch (Exception e)
				{
					string message = "Unable to load module from " + moduleFile + ".\n(";
					message += e.Message + ")";
					_logger.LogMessage(LoggerMessageType.Warning, message);
					// A failing DLL is reported in a message box and loading continues with the
					// rest.
					MessageBox.Show(message, "Error loading module", 
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
		}

		public static void SetModuleActive(string moduleId)
		{
			_modules[moduleId].Status.Active = true;
			SetModuleActiveToConfiguration(moduleId, true);
		}

		public static void SetModuleInActive(string moduleId)
		{
			_modules[moduleId].Status.Active = false;
			SetModuleActiveToConfiguration(moduleId, false);
		}

		/// <summary>
		/// Reads the stored dictionary or starts a new one, updates this module's entry and stores
		/// it back, so other modules' flags survive.
		/// </summary>
		private static void SetModuleActiveToConfiguration(string id, bool active)
		{
			var activeList = new Dictionary<string, bool>();
			if (_moduleManagerConfiguration.Exists(ConfigurationModuleActiveTagName))
			{
				activeList = _moduleManagerConfiguration[ConfigurationModuleActiveTagName] as Dictionary<string, bool>;
			}
			activeList[_modules[id].Module.FileName] = active;
			_moduleManagerConfiguration.Set(ConfigurationModuleActiveTagName, activeList);
		}

		public static List<string> GetModuleIDs(bool activeOnly)
		{
			var result = new List<string>();
			foreach (string id in _modules.Keys)
			{
				// With activeOnly false every id is returned; with true only active ones.
				if (_modules[id].Status.Active || !activeOnly)
					result.Add(id);
			}
			return result;
		}

		public static List<ModuleBase> GetModuleList(bool activeOnly)
		{
			var result = new List<ModuleBase>();
			foreach (ModulePair module in _modules.Values)
			{
				if (module.Status.Active || !activeOnly)
					result.Add(module.Module);
			}
			return result;
		}

		public static List<ModuleStatus> GetModuleStatusList(bool activeOnly)
		{
			var result = new List<ModuleStatus>();
			foreach (ModulePair module in _modules.Values)
			{
				if (module.Status.Active || !activeOnly)
					result.Add(module.Status);
			}
			return result;
		}

		public static bool IsModuleActive(string moduleId)
		{
			return _modules[moduleId].Status.Active;
		}

		public static int GetModuleOrder(string id)
		{
			return _modules[id].Status.Order;
		}

		/// <summary>
		/// Updates the in-memory status and the stored "ModulesOrder" dictionary the same way
		/// SetModuleActiveToConfiguration does for flags.
		/// </summary>
		public static void SetModuleOrder(string id, int order)
		{
			_modules[id].Status.Order = order;
			var orderList = new Dictionary<string, int>();
			if (_moduleManagerConfiguration.Exists(ConfigurationModuleOrderTagName))
			{
				orderList = _moduleManagerConfiguration[ConfigurationModuleOrderTagName] as Dictionary<string, int>;
			}
			orderList[_modules[id].Module.FileName] = order;
			_moduleManagerConfiguration.Set(ConfigurationModuleOrderTagName, orderList);
		}

		#region Nested type: ModulePair

		/// <summary>
		/// The properties cannot be reassigned, but the Status object is shared and mutated in
		/// place by the setters above.
		/// </summary>
		private class ModulePair
		{
			public ModulePair(ModuleBase module, ModuleStatus status)
			{
				Module = module;
				Status = status;
			}

			public ModuleBase Module { get; private set; }

			public ModuleStatus Status { get; private set; }
		}

		#endregion
	}
}
