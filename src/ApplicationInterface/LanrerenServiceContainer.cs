/*
 * Bundles the services the program hands out in one object. The short constructor fills only the
 * main module, logger and configuration; the long one adds the model manager, console manager and
 * model notifier. Every property is set only by a constructor.
 */
using System.ComponentModel;

namespace ApplicationInterface
{
	/// <summary>The services that the program hands to the model and to each module.</summary>
	public class LanrerenServiceContainer
	{
		/// <summary>
		/// ModelManager, ConsoleManager and ModelNotifier stay null with this form.
		/// </summary>
		public LanrerenServiceContainer(IMainModule mainModule, ILogger logger, IConfiguration configuration)
		{
			MainModule = mainModule;
			Logger = logger;
			Configuration = configuration;
		}

		/// <summary>
		/// Chains to the short constructor first, so both forms set the first three services the
		/// same way.
		/// </summary>
		public LanrerenServiceContainer(IMainModule mainModule, ILogger logger, IConfiguration configuration,
			IModelManager modelManager, IConsoleManager consoleManager, INotifyPropertyChanged modelNotifier)
			: this(mainModule, logger, configuration)
		{
			ModelManager = modelManager;
			ConsoleManager = consoleManager;
			ModelNotifier = modelNotifier;
		}

		public IMainModule MainModule { get; private set; }

		public ILogger Logger { get; private set; }

		public IConfiguration Configuration { get; private set; }

		public IModelManager ModelManager { get; private set; }

		public IConsoleManager ConsoleManager { get; private set; }

		public INotifyPropertyChanged ModelNotifier { get; private set; }
	}
}
