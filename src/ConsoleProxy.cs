using System;
using System.Collections.Generic;
using System.Windows.Forms;

using ApplicationInterface;
using Lanreren.MainModule.Controller;

namespace Lanreren
{
    // This class is used for communication between module APIs and main modul GUI. 
    // It acts like a proxy for consoles.
    public class ConsoleProxy : IConsole, IDisposable
    {
        private readonly string _consoleName;
        private readonly IList<ConsoleColumnDefinition> _consoleColumns;
        
        private Console _console;
        private bool _consoleDisplayed;
        
        /// <summary>
        /// Rows are keyed 0..Count-1 with no gaps, because a row is only added at key Count and the
        /// dictionaries are only emptied whole. After three writes the keys are 0, 1 and 2, and the
        /// fourth row gets key 3. The target sits under the same key and may be null.
        /// </summary>
        private readonly IDictionary<int, List<string>> _dataRows;
        private readonly IDictionary<int, ConsoleRowTarget> _dataRowTargets;
        
        private bool _disposed;
        private System.Windows.Threading.Dispatcher _mainThreadDispatcher;
        
        /// <summary>Determines if this console is already displayed. Accroding to this information
        /// we can send data rows directly to console or just store them in buffer.</summary>
        public bool IsDisplayed
        {
            get
            {
                return _consoleDisplayed;
            }	
        }
        
        /// <summary>Name of the console.</summary>
        public string Name
        {
            get
            {
                return _consoleName;
            }
        }
        
        public ConsoleProxy(string name, IList<ConsoleColumnDefinition> columnDefinitions, 
                            System.Windows.Threading.Dispatcher mainThread)
        {
            if (String.IsNullOrEmpty(name))
            {
                // An empty name is reported with ArgumentNullException too.
                throw new ArgumentNullException("name", "Unable to create console with empty name.");
            }
            
            if (columnDefinitions == null || columnDefinitions.Count < 1)
            {
                throw new ArgumentNullException("columnDefinitions", "Unable to create console with no columns");
            }
            
            // The name returned by ConsoleManager is kept rather than the requested one. It is
            // released by Dispose or by ConsoleClosed.
            _consoleName = ConsoleManager.Instance.RegisterConsoleName(name);
            _consoleColumns = columnDefinitions;
            
            _dataRows = new Dictionary<int, List<string>>();
            _dataRowTargets = new Dictionary<int, ConsoleRowTarget>();
            
            _disposed = false;
            _mainThreadDispatcher = mainThread;
            
            InitConsole();
        }
        
        /// <summary>Creates visible representation of the data in IDE (if this representation does not 
        /// exist yet).</summary>
        private void InitConsole()
        {
            if (_consoleDisplayed)
            {
                return;
            }
            
            // The console must be built on the main dispatcher thread. From another thread, Invoke
            // blocks until the main thread has run it.
            if (System.Windows.Threading.Dispatcher.CurrentDispatcher != _mainThreadDispatcher)
            {
                _mainThreadDispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart( 
                    delegate() 
                    { 
                        InitConsole(); 
                    }));
                
                return;
            }

            _console = new Console(_consoleName, _consoleColumns, this);
            
            MainModuleController.Instance.AddConsole(_console);
            
            _consoleDisplayed = true;
        }
        
        public void Dispose()
        {
            lock(this)
            {
                if (_disposed)
                {
                    return;
                }
                
                // The flag is set before the early return, so ConsoleClosed releases the name once
                // the console goes away.
                _disposed = true;
                
                if (_consoleDisplayed)
                {
                    // console still need us
                    return;
                }

                _dataRowTargets.Clear();
                _dataRows.Clear();
                
                ConsoleManager.Instance.UnregisterConsoleName(_consoleName);
            }
        }
        
        /// <summary>Write data to the console. Number of the strings that are inserted
        /// to the list must equal to number of the columns of the console. If there is 
        /// as yet no console with this name, new one will be created.</summary>
        public void Write(List<string> row)
        {
            Write(row, null);
        }

        public void Write(string value)
        {
            Write(new List<string> { value });
        }

        /// <summary>Write data to the console. Number of the strings that are inserted
        /// to the list must equal to number of the columns of the console. If there is 
        /// as yet no console with this name, new one will be created.</summary>
        /// <param name="row">Data.</param>
        /// <param name="target">More information that could be available by double clicking 
        /// the row.</param>
        public void Write(List<string> row, ConsoleRowTarget target)
        {
            // A null row also throws ArgumentOutOfRangeException, not ArgumentNullException.
            if (row == null || row.Count != _consoleColumns.Count)
            {
                throw new ArgumentOutOfRangeException("row", 
                    "Cannot write row to console with different column count.");
            }
            
            // not under the lock: it waits for the main thread, which may be waiting for the lock
            if (!_consoleDisplayed)
            {
                InitConsole();
            }
            
            // the row and its target are added under one lock: another writer's row cannot come between
            lock(this)
            {
                // the console was closed after the check above: the row goes with the rows it cleared
                if (_console == null)
                {
                    return;
                }
                _dataRows.Add(_dataRows.Count, row);
                // Count - 1 is the key the row was just stored under.
                _dataRowTargets.Add(_dataRows.Count - 1, target);
                
                _console.RowAdded();
            }
        }
        
        public void Write(string value, ConsoleRowTarget target)
        {
            Write(new List<string> { value }, target);
        }

        /// <summary>Clears all information from the console.</summary>
        public void Clear()
        {
            lock (this)
            {
                _dataRowTargets.Clear();
                _dataRows.Clear();
                
                if (_console != null)
                {
                    _console.RowsCleared();
                }
            }
        }
        
        internal void LoadCellValue(DataGridViewCellValueEventArgs cell)
        {
            lock(this)
            {
                // A row or column outside the stored data leaves the cell value unchanged, as it
                // does for any row after Clear.
                if (!_dataRows.ContainsKey(cell.RowIndex) || cell.ColumnIndex < 0 || cell.ColumnIndex >= _consoleColumns.Count)
                {
                    return;
                }
                cell.Value = _dataRows[cell.RowIndex][cell.ColumnIndex];
            }
        }
        
        internal void JumpFromCell(DataGridViewCellEventArgs cell)
        {
            ConsoleRowTarget target;
            lock(this)
            {
                if (!_dataRowTargets.TryGetValue(cell.RowIndex, out target) || target == null)
                {
                    return;
                }
            }
            
            // The jump runs after the lock is released, so writers are not held while it runs.
            MainModuleController.Instance.JumpTo(target);
        }
        
        /// <summary>
        /// Called when the console window goes away. Stored rows are dropped, and the next Write
        /// builds a new console. The name is released here only if Dispose already ran; otherwise
        /// Dispose releases it.
        /// </summary>
        internal void ConsoleClosed()
        {
            lock(this)
            {
                _dataRowTargets.Clear();
                _dataRows.Clear();
                _consoleDisplayed = false;
                _console = null;
            }
            
            if (_disposed)
            {
                ConsoleManager.Instance.UnregisterConsoleName(_consoleName);
            }
        }
    }
}
