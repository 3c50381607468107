using System;
using System.IO;
using System.Windows.Forms;

using ApplicationInterface;

namespace Lanreren
{
    /// <summary>
    /// Static logger writing to two files under LocalApplicationData\Lanreren. Both writers are
    /// null until Init succeeds, and each write checks for null, so messages before Init or to a
    /// file that failed to open are ignored.
    /// </summary>
    public static class Logger
    {
        //behind these fields are hidden standard system StreamWriters (not easy to use directly)
        private static TextWriter _logWriter;
        private static TextWriter _errorLogWriter;

        private static string _logFileName;
        private static string _errorLogFileName;

        private static bool _errorEchoed; // enables to display logger error to user (just once!)

        /// <summary>Set how terrible log messages will be logged. The higher it is, the more 
        /// logged messages.</summary>
        public static LoggerMessageType LogLevel { get; set; }

        /// <summary>Must be called on the beginning of the work with the logger.</summary>
        /// <param name="fileName">Name of the log file.</param>
        /// <param name="errorFileName">Name of the error log file.</param>
        /// <param name="logLevel">Name of the log level.</param>
        public static void Init(string fileName, string errorFileName, string logLevel)
        {
            //log files are stored in \AppData\Local\Lanreren folder ...
            string path
                = Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData)
                  + @"\Lanreren";

            //... if not existing, create the directory
            if (!Directory.Exists(path)) Directory.CreateDirectory(path);

            //complete paths of the log files
            _logFileName = path + @"\" + fileName;
            _errorLogFileName = path + @"\" + errorFileName;

            //choose needed log level
            try
            {
                // Enum.Parse is case-sensitive. An unknown or null level falls back to MinorEvent.
                LogLevel = (LoggerMessageType)Enum.Parse(typeof(LoggerMessageType), logLevel);
            }
            catch (Exception) //just in case
            {
                LogLevel = LoggerMessageType.MinorEvent;
            }

            //initialize standard log file stream writer
            try
            {
                // This overwrites any log from an earlier run. AutoFlush stays off, so lines reach
                // the file when the buffer fills or on Close.
                _logWriter = new StreamWriter(_logFileName);
            }
            catch (Exception exception)
            {
                EchoError(exception, _logFileName);
                _logWriter = null;
            }

            //initialize error log file stream writer
            try
            {
                _errorLogWriter = new StreamWriter(_errorLogFileName);
            }
            catch (Exception exception)
            {
                EchoError(exception, _errorLogFileName);
                _errorLogWriter = null;
            }
        }

        /// <summary>Informs user about some problem with logging.</summary>
        /// <param name="ex">Exception which was catched.</param>
        /// <param name="logName">Name of the log file which caused exception.</param>
        private static void EchoError(Exception ex, string logName)
        {
            //show (just for once) information about logging error
            if (!_errorEchoed)
            {
                // The flag is set before showing, so only the first logging failure in the process
                // reaches the user and later ones stay silent.
                _errorEchoed = true;

                string message = string.Format(
                    "Could not write to log file \" {0} \". " + Environment.NewLine + "({1})",
                    logName, ex.Message);

                MessageBox.Show(message, "Logging Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>Must be called on the end of the work with the logger.</summary>
        public static void Close()
        {
            SeparateOutput();

            // Writers are not reset to null after closing, so a later log call hits a closed
            // writer. LogLine catches that and reports it through EchoError.
            LogLine("Closing log...");
            LogErrorLine("Closing log...");

            //closing everything (2 streams to files)
            try
            {
                if (_logWriter != null) _logWriter.Close();
            }
            catch (Exception exception)
            {
                EchoError(exception, _logFileName);
            }

            try
            {
                if (_errorLogWriter != null) _errorLogWriter.Close();
            }
            catch (Exception exception)
            {
                EchoError(exception, _errorLogFileName);
            }
        }

        /// <summary>Separate output with new line.</summary>
        public static void SeparateOutput()
        {
            LogLine("----------");
        }

        /// <summary>Tries to log message to log files. Size and scope of the logged messages depends on 
        /// the logger LogLevel.</summary>
        /// <param name="messageType">Type of the log message -> will be prepended the message.</param>
        /// <param name="message">Message which will be logged.</param>
        public static void LogMessage(LoggerMessageType messageType, string message)
        {
            //check if the logging is switched on at all
            if (messageType < LogLevel) return;

            //add message type
            string logMessage = DateTime.Now.ToLongTimeString() + @": ";
            // Only ImportantEvent and Error get a label; the other known types show the time
            // alone.
            switch (messageType)
            {
                case LoggerMessageType.ImportantEvent:
                    logMessage += @"Warning: ";
                    break;
                case LoggerMessageType.Error:
                    logMessage += @"ERROR: ";
                    break;
                case LoggerMessageType.MinorEvent:
                    break;
                case LoggerMessageType.Action:
                    break;
                default:
                    logMessage += @"TOTALY UNKNOWN TYPE OF THE MESSAGE: ";
                    break;
            }

            //append message
            logMessage += message;

            //log the message to log files!
            LogLine(logMessage);
            // Types from ImportantEvent upward also go to the error log. Like the LogLevel check
            // above, this relies on the enum's numeric order, not on the names: a message is kept
            // only when its type is not below LogLevel.
            if (messageType >= LoggerMessageType.ImportantEvent) LogErrorLine(logMessage);
        }

        /// <summary>Logs the line to StandardLogFile.</summary>
        /// <param name="line">Line which will be logged.</param>
        private static void LogLine(string line)
        {
            try
            {
                if (_logWriter != null) _logWriter.WriteLine(line);
            }
            catch (Exception exception)
            {
                EchoError(exception, _logFileName);
            }
        }

        /// <summary>Logs the line to ErrorLogFile.</summary>
        /// <param name="line">Line which will be logged.</param>
        private static void LogErrorLine(string line)
        {
            try
            {
                if (_errorLogWriter != null) _errorLogWriter.WriteLine(line);
            }
            catch (Exception exception)
            {
                EchoError(exception, _errorLogFileName);
            }
        }

        /// <summary>Logs exception and all its inner exceptions into logfile.</summary>
        /// <param name="exception">Exception which should be logged.</param>
        public static void LogException(Exception exception)
        {
            // The separator goes to the main log only, while the exception text goes to both files
            // regardless of LogLevel.
            SeparateOutput();

            string message = DateTime.Now.ToLongTimeString() + @": ";
            message += @"Exception has occured!!!";

            if (exception != null)
            {
                message += AddExceptionToMessage(exception, 0);
            }
            else
            {
                message += Environment.NewLine + "...but someone has forget to pass it to the Logger:-(";
            }
            
            // log the message
            LogLine(message);
            LogErrorLine(message);
        }

        private static string GetIndent(int level)
        {
            return new string('\t', level);
        }

        private static string AddExceptionToMessage(Exception exception, int level)
        {
            string message;

            //getting info
            message = Environment.NewLine + GetIndent(level) + @"DataType: " + exception.GetType();
            message += Environment.NewLine + GetIndent(level) + @"Message: " + exception.Message;

            message += Environment.NewLine + GetIndent(level) + @"User data:";
            foreach (System.Collections.DictionaryEntry userData in exception.Data)
            {
                message += Environment.NewLine + GetIndent(level) + "" + userData.Key + @" = " + userData.Value;
            }

            //--> if there is inner exception ... send it to me too (recursion!)
            if (exception.InnerException != null)
            {
                // The inner exception is written before this level's stack trace and one tab
                // deeper. At level 2 its lines begin with three tabs.
                message += AddExceptionToMessage(exception.InnerException, level + 1);
            }

            message += Environment.NewLine + GetIndent(level) + @"Stack trace:";
            message += Environment.NewLine + GetIndent(level) + exception.StackTrace;
            
            return message;
        }
    }
}
