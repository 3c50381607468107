namespace Lanreren
{
    /// <summary>
    /// Holds compile-time constants, which get copied into every assembly that uses them, so
    /// changing a value means rebuilding those assemblies. The path values are relative and use
    /// Windows backslash separators.
    /// </summary>
    static class ApplicationConstants
    {
        /// <summary>Name of the configuration file.</summary>
        public const string ConfigurationFileName = "conf.xml";

        /// <summary>Name of the default log file.</summary>
        public const string DefaultLogFileName = "log.txt";

        /// <summary>Name of the default error log file</summary>
        public const string DefaultErrorLogFileName = "errorlog.txt";

        /// <summary>Name of the file with internal database (.dat) which should 
        /// be located in Resources directory.</summary>
        public const string InternalDatabaseFileName = @"Resources\internal_database.dat";

        /// <summary>Name of the directory from main directory, where are all bridge modules</summary>
        public const string ModuleDirectoryName = @"modules";

        /// <summary>Default log level.</summary>
        public const string DefaultLogLevel = @"MinorEvent";

        /// <summary>Default language</summary>
        public const string DefaultLanguage = @"en-US";
    }
}
