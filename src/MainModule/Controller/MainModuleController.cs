/*
 * Coordinates the main window, the open MSI databases and the single module whose UI is displayed.
 * Init builds the window and console, then stays in Application.Run for the life of the program.
 * Most file and module operations first call UnloadModule, so the displayed module can save or
 * refuse. They then change the model's current database, update _openedDatabasesList, the title
 * and the status bar, and end with LoadDisplayedModule to show the module again against the new
 * database. The process-wide instance is reached through Instance, which the nested StatusBar also
 * relies on.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Threading;
using ApplicationInterface;
using MSIDatabaseAccess.MSIDataModel;
using Lanreren.MainModule.View;
using Lanreren.Properties;

#endregion

namespace Lanreren.MainModule.Controller
{
    public class MainModuleController : IMainModule
    {
        /// <summary>
        /// Keyed by the key that ModelManager.OpenDatabase returns. Entries are added on create or
        /// open, replaced under the same key after Save As, and removed on close.
        /// </summary>
        private readonly Dictionary<string, OpenedDatabaseInfo> _openedDatabasesList =
            new Dictionary<string, OpenedDatabaseInfo>();

        /// <summary>
        /// StatusBar writes through Instance, so it only affects the singleton's window.
        /// </summary>
        private readonly StatusBar _statusBar = new StatusBar();

        private MainModuleView _mainModuleView;
        private ModuleBase _displayedModule;
        private ModelManager _model;
        /// <summary>
        /// Set in Init; OnApplicationClosing writes the log level back into it.
        /// </summary>
        internal ModuleConfiguration MainModuleConfiguration;

        public IStatusBarManager StatusBarManager
        {
            get { return _statusBar; }
        }

        public IConsole Console { get; private set; }

        /// <summary>
        /// Resolves the model's current key against the opened list, giving null when the model's
        /// key has no entry; IsAnyDatabaseOpened and the close loop treat null as no open database.
        /// </summary>
        internal OpenedDatabaseInfo CurrentDatabase
        {
            get
            {
                if (_openedDatabasesList.ContainsKey(_model.CurrentDatabaseKey))
                    return _openedDatabasesList[_model.CurrentDatabaseKey];
                return null;
            }
        }

        /// <summary>
        /// The instance lives in the nested initializer class, so it is built on first use of that
        /// class rather than when this class is touched.
        /// </summary>
        public static MainModuleController Instance
        {
            get { return MainModuleControllerInitializer.Instance; }
        }



        /// <summary>
        /// Does not return until the main window closes, because it ends in Application.Run.
        /// </summary>
        public void Init(ModuleConfiguration configuration)
        {
            MainModuleConfiguration = configuration;

            // WinForms requires these two calls before any window is created, so they must stay
            // ahead of the MainModuleView constructor.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            //Create Main Module window
            _mainModuleView = new MainModuleView(this, MainModuleConfiguration);
            _mainModuleView.Text = Resources.ApplicationTitle;
            CreateMainModuleConsole();
            _model = ModelManager.Instance;

            // The checkbox's Checked state follows the model's IsModified flag through data
            // binding with formatting enabled.
            _mainModuleView.ModelModified.DataBindings.Add(
                new Binding("Checked", _model, "IsModified", true));

            //Finally, display the Main Module window.
            Application.Run(_mainModuleView);
        }




        internal void CheckArguments()
        {
            string[] arguments = Environment.GetCommandLineArgs();
            // Starts at 1 because element 0 of GetCommandLineArgs is the program itself.
            for ( int i = 1; i < arguments.Length; i++ )
            {
                if (File.Exists(arguments[i]))
                {
                    // A file that fails to open is logged and reported in the console, and the
                    // loop goes on with the next argument.
                    try
                    {
                        _mainModuleView.OpenFileUsingName(arguments[i]);
                    }
                    catch (Exception ex)
                    {
                        Logger.LogException(ex);
                        Console.Write(String.Format(Resources.UnableToOpenFileMsg, arguments[i]));
                    }
                }
                else
                {
                    // Arguments that are not existing files are logged at Info level and echoed to
                    // the console, not treated as errors.
                    Logger.LogMessage(LoggerMessageType.Info,
                                      String.Format(Resources.InvalidArgumentTxt, arguments[i]));
                    Console.Write(String.Format(Resources.InvalidArgumentTxt, arguments[i]));
                }
            }
        }

        private void CreateMainModuleConsole()
        {
            // One console column, 300 wide, that fills the remaining grid width.
            var mainModuleConsoleColumnDefinition = new ConsoleColumnDefinition(Resources.MainModuleConsoleColumnHeaderTxt, 300, DataGridViewAutoSizeColumnMode.Fill);
            var columnDefinitionList = new List<ConsoleColumnDefinition> { mainModuleConsoleColumnDefinition };
            Console = ConsoleManager.Instance.GetConsole(Resources.MainModuleConsoleLabelTxt, columnDefinitionList);
            Console.Write(string.Format(Resources.MainModuleConsoleInfo, Assembly.GetExecutingAssembly().GetName().Version));
            Console.Write(String.Empty);
            Console.Write(Resources.MainModuleAvailableModules);
            // Passing false lists every loaded module, inactive ones included.
            foreach (ModuleBase module in ModuleManager.GetModuleList(false))
            {
                Console.Write(String.Format(Resources.LoadedModuleInConsole,
                    module.ModuleName, module.FileName));
            }
        }

        private bool LoadDisplayedModule()
        {
            // No module chosen means there is nothing to load, which counts as success.
            if (_displayedModule == null )
                return true;

            //Activate the new module
            ShowLoadingMessage(Resources.LoadingModuleTxt);
            try
            {
                // On failure the module is forgotten, so later database switches do not retry it
                // and callers get false.
                if (!_displayedModule.LoadModule())
                {
                    Console.Write(String.Format(Resources.ModuleLoadFailMsg, _displayedModule.ModuleName));
                    _displayedModule = null;
                    return false;
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                Console.Write(String.Format(Resources.ModuleLoadFailMsg, _displayedModule.ModuleName));
                _displayedModule = null;
                return false;
            }
            finally
            {
                // Runs on every exit path, so the loading indicator never stays up after a
                // failure.
                HideLoadingMessage();
            }
            // Reached only after a successful load: show and focus the UI, highlight its menu
            // button, and reveal its tool strip if it has one.
            _displayedModule.GetModuleUI().Show();
            _displayedModule.GetModuleUI().Focus();
            _mainModuleView.SetActiveModuleMenuButton(_displayedModule.FileName);
            if  (_displayedModule.GetToolStrip() != null)
                _displayedModule.GetToolStrip().Visible = true;
            return true;
        }

        private void CloseApplication()
        {

            _mainModuleView.Close();
        }

        internal OpenedDatabaseInfo CreateNewFile(string name, string path, NewFileTemplate template)
        {
            //Check the path so that, it ends with the directory separator
            if ( path[path.Length-1] != Path.DirectorySeparatorChar )
                path += Path.DirectorySeparatorChar;

            // If the displayed module will not save and unload, nothing is created and null is
            // returned.
            if (!UnloadModule())
                return null;

            var databaseKey = String.Empty;
            // Empty opens path + name directly; Schema and UISample first write the matching
            // bundled sample to that location and then open it.
            switch ( template )
            {
                case NewFileTemplate.Empty :
                    databaseKey = _model.OpenDatabase(path + name);
                    break;
                case NewFileTemplate.Schema :
                    _model.WriteMsiSampleToFile(MsiSample.WindowsInstaller3_1Database, path, name);
                    databaseKey = _model.OpenDatabase(path + name);
                    break;
                case NewFileTemplate.UISample :
                    _model.WriteMsiSampleToFile(MsiSample.LoadFromNetModuleSample, path, name);
                    databaseKey = _model.OpenDatabase(path + name);
                    break;
            }
            _model.SwitchDatabase(databaseKey);
            // Dictionary.Add throws ArgumentException if this key is already in the list.
            _openedDatabasesList.Add(databaseKey, new OpenedDatabaseInfo(name, path, databaseKey));

            _mainModuleView.Text = String.Format(Resources.MainModuleTitle, Resources.ApplicationTitle, CurrentDatabase.FileName);
            // A trailing " *" in the title marks unsaved changes.
            if (_model.IsModified)
                _mainModuleView.Text += " *";
            _statusBar.SetActionText(String.Format(Resources.StatusBarFileCreated,
                                                   (CurrentDatabase.FilePath + CurrentDatabase.FileName)));

            if (_displayedModule != null)
            {
                LoadDisplayedModule();
            }
            return CurrentDatabase;
        }

        internal OpenedDatabaseInfo OpenFile(string filePath)
        {
            // The extension check lowercases first, so "Setup.MSI" passes; both checks run before
            // unloading, so a bad path leaves the current module in place.
            if (!File.Exists(filePath))
                throw new FileNotFoundException(
                    String.Concat("Error occured when opening file: ", Environment.NewLine, " File \"", filePath, "\" doesn't exist."));
            if (!filePath.ToLower().EndsWith(".msi"))
                throw new FileLoadException(Resources.InvalidFileTypeErr);

            if (!UnloadModule())
                return null;

            ShowLoadingMessage(Resources.OpeningDatabaseTxt);
            try
            {
                var fileDirectory = Path.GetDirectoryName(filePath);
                var fileName = Path.GetFileName(filePath);
                var databaseKey = _model.OpenDatabase(filePath);
                _model.SwitchDatabase(databaseKey);
                _openedDatabasesList.Add(databaseKey, new OpenedDatabaseInfo(fileName, fileDirectory, databaseKey));

                _mainModuleView.Text = String.Format(Resources.MainModuleTitle, Resources.ApplicationTitle, CurrentDatabase.FileName);
                _statusBar.SetActionText(String.Format(Resources.StatusBarFileOpened,
                                                       CurrentDatabase.FilePath,
                                                       CurrentDatabase.FileName));
            }
            finally
            {
                HideLoadingMessage();
            }
            // Outside the try, so it is skipped when opening throws; with no displayed module it
            // returns true at once.
            LoadDisplayedModule();

            return CurrentDatabase;
        }

        private void HideLoadingMessage()
        {
            _mainModuleView.HideLoading();
        }

        private void ShowLoadingMessage()
        {
            ShowLoadingMessage(Resources.LoadingTxt);
        }

        private void ShowLoadingMessage(string subject)
        {
            _mainModuleView.ShowLoading(subject);
        }

        internal bool CloseFile()
        {
            // Reopens the displayed module on whatever database remains current.
            return CloseFile(true);
        }

        /// <summary>
        /// Returns false only when the user cancels or the module refuses to unload; true when the
        /// file was closed or nothing was open.
        /// </summary>
        internal bool CloseFile(bool reopenCurrentModule)
        {
            bool save = false;

            // Verify data modification

            if (CurrentDatabase == null )
                return true;
            
            _mainModuleView.SuspendLayout();
            try
            {
                // Captured first because CurrentDatabase depends on the model's current key, which
                // CloseDatabase below changes.
                string databaseKey = CurrentDatabase.DatabaseKey;
                if (_model.IsModified)
                {
                    var result = 
                        MessageBox.Show(
                           String.Format(Resources.UnsavedModificationInfo, CurrentDatabase.FileName),
                            String.Format(Resources.SaveChangesQuestion, Path.Combine(CurrentDatabase.FilePath, CurrentDatabase.FileName)),
                            MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    // No falls through with save still false, so the changes are discarded.
                    switch (result)
                    {
                        case DialogResult.Cancel:
                            _mainModuleView.ResumeLayout();
                            return false;
                        case DialogResult.Yes:
                            if (_displayedModule != null)
                            {
                                // The module flushes its edits into the model here, before the
                                // database itself is saved further down.
                                _displayedModule.SaveData();
                            }
                            save = true;
                            break;
                    }
                }
                // Close the current database
                if (_displayedModule != null)
                {
                    if (!UnloadModule())
                        return false;
                }
                // The database is written only after the module has unloaded.
                if ( save )
                    _model.SaveDatabase();
                _statusBar.SetActionText(String.Format(Resources.StatusBarFileClosed,
                   CurrentDatabase.FileName));
                _model.CloseDatabase(databaseKey);


                _openedDatabasesList.Remove(databaseKey);

                // OnApplicationClosing passes false, so modules are not reloaded between
                // successive closes during shutdown.
                if(_openedDatabasesList.Count > 0 && reopenCurrentModule)
                {
                    // Load remaining database in the list
                    _mainModuleView.Text = String.Format(Resources.MainModuleTitle, Resources.ApplicationTitle,
                                                         CurrentDatabase.FileName);
                    LoadDisplayedModule();
                }
                else
                {
                    //All databases closed, set default message a close current module
                    _mainModuleView.Text = Resources.ApplicationTitle;
                    // Forgetting the module means the next opened file shows no module until one
                    // is chosen.
                    _displayedModule = null;
                }
            }
            finally
            {
                // Resumes layout and repaints on every exit, including the early return when
                // unloading fails.
                _mainModuleView.ResumeLayout();
                _mainModuleView.Invalidate();
                _mainModuleView.Update();
            }

            return true;
        }

        internal void SaveFile()
        {
            if (_displayedModule != null)
            {
                // Processes pending window messages before the module is asked to save.
                Application.DoEvents();
                // Aborts unless the module reports Saved; the database is not written and the
                // title keeps its marker.
                if (_displayedModule.SaveData() != SaveState.Saved)
                    return;
            }
            _model.SaveDatabase();
            // Rebuilt without " *" because the database was just saved.
            _mainModuleView.Text = String.Format(Resources.MainModuleTitle, Resources.ApplicationTitle, CurrentDatabase.FileName);
            _statusBar.SetActionText(Resources.DatabaseSavedTxt);
        }

        internal void SaveAsFile(string fileNameAndPath)
        {
            if (_displayedModule != null)
            {
                Application.DoEvents();
            }

            _mainModuleView.SuspendLayout();

            try
            {
                // Save As aborts quietly if the module refuses to unload.
                if (!UnloadModule())
                    return;

                _model.SaveAs(fileNameAndPath);

                // Generate new key from modified database
                var saveAsInfo = new OpenedDatabaseInfo(
                    Path.GetFileName(_model.DatabasePath),
                    Path.GetDirectoryName(Path.GetFullPath(_model.DatabasePath)),
                    CurrentDatabase.DatabaseKey);
                // The new entry keeps the old key but takes its name and directory from
                // _model.DatabasePath, made absolute by GetFullPath. Removing and then adding
                // under that key swaps in the new file, so CurrentDatabase reports the saved-as
                // name.
                _openedDatabasesList.Remove(CurrentDatabase.DatabaseKey);
                _openedDatabasesList.Add(saveAsInfo.DatabaseKey, saveAsInfo);
                _statusBar.SetActionText(String.Format(Resources.StatusBarFileSavedAs,
                    Path.Combine(CurrentDatabase.FilePath, CurrentDatabase.FileName)));
                _mainModuleView.Text = String.Format(Resources.MainModuleTitle, Resources.ApplicationTitle,CurrentDatabase.FileName);
                LoadDisplayedModule();
            }
            finally
            {
                _mainModuleView.ResumeLayout();
                _mainModuleView.Invalidate();
                _mainModuleView.Update();
            }
        }

        internal void ChangeDatabase(string databaseKey)
        {
            _mainModuleView.SuspendLayout();
            try
            {
                if (!UnloadModule())
                    return;

                // CurrentDatabase must find an entry for this key below, so it should be a key
                // already in the opened list.
                _model.SwitchDatabase(databaseKey);
                _statusBar.SetActionText(String.Format(Resources.StatusBarFileSwitched,
                    Path.Combine(CurrentDatabase.FilePath, CurrentDatabase.FileName)));
                _mainModuleView.Text = String.Format(Resources.MainModuleTitle, Resources.ApplicationTitle, CurrentDatabase.FileName);
                if (_model.IsModified)
                    _mainModuleView.Text += " *";
                LoadDisplayedModule();
            }
            finally
            {
                _mainModuleView.ResumeLayout();
                _mainModuleView.Invalidate();
                _mainModuleView.Update();
            }
        }

        internal bool ChangeModule(string toModule)
        {
            Application.DoEvents();
            // Nothing to do if the requested module is already the displayed one and visible.
            if (_displayedModule != null
                && _displayedModule.FileName == toModule && _displayedModule.GetModuleUI().Visible )
                return true;

            _mainModuleView.SuspendLayout();
            try
            {
                //Properly save data and clean the previous module
                if (!UnloadModule())
                    return false;

                // GetModule indexes a dictionary, so an unknown id throws KeyNotFoundException.
                _displayedModule = ModuleManager.GetModule(toModule);
                return LoadDisplayedModule();
            }
            finally
            {
                _mainModuleView.ResumeLayout();
                _mainModuleView.Invalidate();
                _mainModuleView.Update();
            }
        }

        internal bool OnApplicationClosing()
        {
            // Each successful close removes one entry, so the loop ends when none remain; a cancel
            // stops the shutdown by returning false.
            while(CurrentDatabase != null)
            {
                if (!CloseFile(false))
                    return false;
            }
            // The log level is stored before the configuration is disposed and the logger closed.
            MainModuleConfiguration.SetGlobal("loglevel",Logger.LogLevel.ToString());
            Configuration.Instance.Dispose();
            Logger.Close();
            return true;
        }

        public bool UnloadModule()
        {
            Application.DoEvents();
            if (_displayedModule != null)
            {
                // If the module does not save, it stays loaded and visible and the caller's
                // operation is abandoned.
                if (_displayedModule.SaveData() != SaveState.Saved)
                    return false;
                _displayedModule.UnloadModule();
                _displayedModule.GetModuleUI().Hide();

                if (_displayedModule.GetToolStrip() != null)
                    _displayedModule.GetToolStrip().Hide();
                // Clears any info text the unloaded module left in the status bar.
                StatusBarManager.SetInfoString(String.Empty);
            }
            return true;
        }

        /// <summary>
        /// Status bar adapter handed to modules; every call goes through the singleton's window.
        /// </summary>
        public class StatusBar : IStatusBarManager
        {
            public void SetInfoString(string text)
            {
                Instance._mainModuleView.InfoTextInStatusBar = text;
            }

            public void SetActionText(string text)
            {
                Instance._mainModuleView.ActionTextInStatusBar = text;
                // Action texts are also written to the main console as a running log.
                Instance.Console.Write(text);
            }
        }

        public void FatalError(string message)
        {
            var errorDialog = new FatalErrorDialog
                                  {
                                      FatalErrorInformation = message
                                  };
            // The dialog is modal and owned by the main window; closing that window afterwards
            // ends Application.Run.
            errorDialog.ShowDialog(_mainModuleView);
            CloseApplication();
        }

        public void AddConsole(Console console)
        {
            // The view exists only after Init, so consoles cannot be added earlier.
            if (_mainModuleView == null)
            {
                throw new ApplicationException("Trying to add Console on uninitialized MainModule Manager.");
            }
            if (console == null)
            {
                throw new ApplicationException("Unable to add null console.");
            }
            if (_mainModuleView != null)
                _mainModuleView.AddConsole(console);
        }

        public bool IsAnyDatabaseOpened()
        {
            return CurrentDatabase != null;
        }

        public JumpResult JumpTo(ConsoleRowTarget target)
        {
            if (!IsAnyDatabaseOpened())
                return JumpResult.NoDatabaseOpened;
            // Only the first active module implementing IJumpable is used; later ones are not
            // tried even if it reports TargetNotFound.
            foreach (ModuleBase module in ModuleManager.GetModuleList(true))
            {
                if (module is IJumpable)
                {
                    _mainModuleView.SetActiveModuleMenuButton(module.FileName);
                    return (module as IJumpable).JumpTo(target);
                }
            }
            return JumpResult.TargetNotFound;
        }

        #region Nested type: MainModuleControllerInitializer

        private static class MainModuleControllerInitializer
        {
            /// <summary>
            /// Holds the process-wide controller returned by Instance.
            /// </summary>
            internal static readonly MainModuleController Instance = new MainModuleController();
        }
        #endregion
    }
}
