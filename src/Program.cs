/*
 * Starts the application. It loads the configuration, makes sure the main module has log and
 * language settings, and sets up logging and the crash handler. It then initializes the model
 * manager, the internal database and the module manager before handing control to the main module
 * controller. The steps run in a fixed order because each later step reads settings or logs
 * through what the earlier ones set up.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using ApplicationInterface;
using MSIDatabaseAccess;
using MSIDatabaseAccess.MSIDataModel;
using Lanreren.MainModule.Controller;

namespace Lanreren
{
	static class Program
	{
		private const string MainModuleConfigurationName = "MainModule";
		private const string ModelManagerConfigurationName = "ModelConfig";
		private const string ModuleManagerConfigurationName = "ModuleManager";
		private const string ApplicationLogFileTagName = "logfile";
		private const string ApplicationLanguageName = "language";
		private const string ErrorLogFileTagName = "errorlog";
		private const string LogLevelTagName = "loglevel";

		private static ModuleConfiguration _mainModuleConfiguration;

		/// <summary>
		/// Registered on Application.ThreadException, so unhandled exceptions on the UI thread come
		/// here. The error is logged, then its message and stack trace go to the main controller as
		/// a fatal error.
		/// </summary>
		public static void Application_ThreadException(
			object sender,
			ThreadExceptionEventArgs e)
		{
			Logger.LogException(e.Exception);
			MainModuleController.Instance.FatalError(
				string.Format(
					"Unhandled exception has occured.({0})\r\n\r\nException stack trace:\r\n{1}",
					e.Exception.Message, e.Exception.StackTrace));
		}

		/// <summary>
		/// Gets or creates the MainModule configuration, then stores defaults as global values only
		/// for settings not yet present, so values already stored are kept.
		/// </summary>
		private static void ReadMainModuleConfiguration()
		{
			_mainModuleConfiguration = Configuration.Instance.ExistModuleConfiguration(MainModuleConfigurationName) ?
				Configuration.Instance.GetModuleConfiguration(MainModuleConfigurationName) :
				Configuration.Instance.CreateModuleConfiguration(MainModuleConfigurationName);
			if (!_mainModuleConfiguration.ExistsGlobal(ApplicationLogFileTagName))
			{
				_mainModuleConfiguration.SetGlobal(ApplicationLogFileTagName, ApplicationConstants.DefaultLogFileName);
			}
			if (!_mainModuleConfiguration.ExistsGlobal(ErrorLogFileTagName))
			{
				_mainModuleConfiguration.SetGlobal(ErrorLogFileTagName, ApplicationConstants.DefaultErrorLogFileName);
			}
			if (!_mainModuleConfiguration.ExistsGlobal(LogLevelTagName))
			{
				_mainModuleConfiguration.SetGlobal(LogLevelTagName, ApplicationConstants.DefaultLogLevel);
			}
		}

		private static void SetLanguageOptions()
		{
			var currentLanguage = (string)_mainModuleConfiguration[ApplicationLanguageName];
			// An unknown culture name makes the CultureInfo constructor throw; the catch then uses
			// the default language and records it globally.
			try
			{
				System.Windows.Forms.Application.CurrentCulture = string.IsNullOrEmpty(currentLanguage) ?
					new System.Globalization.CultureInfo(ApplicationConstants.DefaultLanguage) :
					new System.Globalization.CultureInfo(currentLanguage);
			}
			catch (Exception)
			{
				System.Windows.Forms.Application.CurrentCulture = new System.Globalization.CultureInfo(ApplicationConstants.DefaultLanguage);
				_mainModuleConfiguration.SetGlobal(ApplicationLanguageName, ApplicationConstants.DefaultLanguage);
			}
			// The UI culture of the current thread follows the chosen culture, so resources load
			// in the same language.
			System.Windows.Threading.Dispatcher.CurrentDispatcher.Thread.CurrentUICulture =
				System.Windows.Forms.Application.CurrentCulture;
			if (string.IsNullOrEmpty(currentLanguage))
			{
				_mainModuleConfiguration.SetGlobal(ApplicationLanguageName, ApplicationConstants.DefaultLanguage);
			}
		}

		/// <summary>
		/// Windows Forms needs a single-threaded apartment. Logger.Init reads the values that
		/// ReadMainModuleConfiguration guarantees, so configuration and language are set up before
		/// any message is logged.
		/// </summary>
		[STAThread]
		private static void Main()
		{
			//Configuration
			Configuration.Instance.Init();

			//Reading main module configuration
			ReadMainModuleConfiguration();

			//Setup language options
			SetLanguageOptions();

			//Logger inititalization
			Logger.Init(
				(string)_mainModuleConfiguration[ApplicationLogFileTagName],
				(string)_mainModuleConfiguration[ErrorLogFileTagName],
				(string)_mainModuleConfiguration[LogLevelTagName]);
			Logger.LogMessage(LoggerMessageType.Debug, "Lanreren loading up...");

			//Exception handling registration
			System.Windows.Forms.Application.ThreadException += Application_ThreadException;
			Logger.LogMessage(LoggerMessageType.Debug, "New exception handler set.");

			//Service container that will be used by model manager
			ILogger modelLogger = new LoggerProxy();
			//Model manager configuration
			var modelManagerConfiguration = Configuration.Instance.ExistModuleConfiguration(ModelManagerConfigurationName) ?
				Configuration.Instance.GetModuleConfiguration(ModelManagerConfigurationName) :
				Configuration.Instance.CreateModuleConfiguration(ModelManagerConfigurationName);
			// The model manager gets its own configuration and a root LoggerProxy, so its messages
			// reach the same static Logger.
			var serviceContainer = new LanrerenServiceContainer(null, modelLogger, modelManagerConfiguration);
			ModelManager.Init(serviceContainer);
			Logger.LogMessage(LoggerMessageType.Debug, "Module manager initialized.");

			//Internal database initialization
			ILogger logger;
			// A failure to load the internal database is logged and shown as a warning, and
			// startup continues without it.
			try
			{
				logger = new LoggerProxy();
				InternalDatabase.Init(
					Path.Combine(Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath), "Resources", "internal_database.dat"),
					logger);
				Logger.LogMessage(LoggerMessageType.Debug, "Internal database loaded from file " + ApplicationConstants.InternalDatabaseFileName + ".");
			}
			catch (Exception exception)
			{
				Logger.LogMessage(LoggerMessageType.Debug, "Internal database reading error: " + exception.Message);
				MessageBox.Show(exception.Message, "Internal database reading error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}

			//Module manager initialization
			var moduleManagerConfiguration = Configuration.Instance.ExistModuleConfiguration(ModuleManagerConfigurationName) ?
				Configuration.Instance.GetModuleConfiguration(ModuleManagerConfigurationName) :
				Configuration.Instance.CreateModuleConfiguration(ModuleManagerConfigurationName);
			ModuleManager.Init(moduleManagerConfiguration);
			ModuleManager.LoadModules();
			Logger.LogMessage(LoggerMessageType.Debug, "All modules loaded.");

			//Main module start
			Logger.LogMessage(LoggerMessageType.Debug, "Main module started...");
			Logger.SeparateOutput();
			// The main controller receives the same main module configuration that was read at
			// startup.
			MainModuleController.Instance.Init(_mainModuleConfiguration);
		}
	}
}
