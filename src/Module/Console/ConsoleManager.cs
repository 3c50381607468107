/*
 * Hands out unique console names from one shared set and creates console proxies that all share
 * one dispatcher. The single instance is built through the nested initializer class, so the stored
 * dispatcher belongs to the thread on which that instance gets constructed. Registering and
 * unregistering lock the shared name set.
 */
using System;
using System.Collections.Generic;
using System.Windows.Threading;
using ApplicationInterface;

namespace Lanreren
{
    public class ConsoleManager : IConsoleManager
    {
        private readonly Dispatcher _threadDispatcher;
       
        internal static ConsoleManager Instance
        {
            get { return ConsoleManagerInitializer.Instance; }
        }

        private readonly HashSet<string> _consoleNames = new HashSet<string>();
        
        private ConsoleManager()
        {
            // Every proxy made by GetConsole receives this dispatcher.
            _threadDispatcher = Dispatcher.CurrentDispatcher;
        }

        /// <summary>
        /// Register a new console
        /// </summary>
        internal string RegisterConsoleName(string consoleName)
        {
            lock (_consoleNames)
            {
                int duplicateCounter = 2;
                // Example: with "Log" and "Log (2)" taken, the loop stops at 3 and "Log (3)" is
                // added; a free name is kept unchanged.
                if (_consoleNames.Contains(consoleName))
                {
                    // If name already exist add a number : ConsoleName (2), ConsoleName (3)...
                    while (_consoleNames.Contains(consoleName + " (" + duplicateCounter + ")"))
                        duplicateCounter++;
                    consoleName += " (" + duplicateCounter + ")";
                }
                Instance._consoleNames.Add(consoleName);
                return consoleName;
            }

        }

        internal void UnregisterConsoleName(string consoleName)
        {
            lock (_consoleNames)
            {
                // Unregistering an unknown name does nothing.
                if (Instance._consoleNames.Contains(consoleName))
                {
                    Instance._consoleNames.Remove(consoleName);
                }
            }
        }

        public IConsole GetConsole(string consoleName, IList<ConsoleColumnDefinition> columnDefinitionList)
        {
            // Each call builds a new proxy and passes the name through without registering it
            // here.
            return new ConsoleProxy(consoleName, columnDefinitionList, _threadDispatcher);
        }

        private class ConsoleManagerInitializer
        {
            internal static readonly ConsoleManager Instance = new ConsoleManager();
        }
    }
}
