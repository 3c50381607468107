/*
 * Keeps the application's settings in one XML file under the user's application-data folder,
 * exposed through a single shared Configuration instance. Init must run first: it loads or
 * recreates the file, reads the named global objects into a shared dictionary, and records every
 * module section name with a null placeholder. Module sections are wrapped in ModuleConfiguration
 * objects only when first requested, and each wrapper shares the global dictionary. Save, also
 * called by Dispose, rebuilds the XML from the caches, keeps untouched module sections as they
 * were read, and rewrites the file.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Lanreren
{
    internal class Configuration : IDisposable
    {
        #region Constants
            /// <summary>
            /// Expected layout: a Configuration root holding one Global element and any number of
            /// Module elements, each identified by its name attribute.
            /// </summary>
            const string ConfigurationTagName = "Configuration";
            const string GlobalConfigurationTagName = "Global";
            const string GlobalConfigurationNameAttributeName = "name";
            const string ModuleConfigurationTagName = "Module";
            const string ModuleConfigurationNameAttributeName = "name";
        #endregion

        public static Configuration Instance
        {
            get
            {
                // The nested class's static field holds the one shared object, built once by the
                // runtime during type initialization.
                return ConfigurationInitializer.Instance;
            }
        }

        #region Private Fields
        private XDocument _file;
        private XElement _configurationElement;
        private XElement _globalConfigElement;
        /// <summary>
        /// Gates the public methods: Init runs only once, Save does nothing before Init, and
        /// Dispose clears the flag after saving.
        /// </summary>
        private bool _initialized;
        #endregion

        #region Constructors
        /// <summary>
        /// The caches are created here rather than in Init, so lookups work before loading, though
        /// they find nothing until Init fills them.
        /// </summary>
        public Configuration()
        {
            this._cache = new Dictionary<string, ModuleConfiguration>();
            this._globalCache = new Dictionary<string, object>();
        }
        #endregion

        #region Public Methods
        public void Init()
        {
            if (_initialized) return;
            // The folder and file path are joined with backslashes, so the path is Windows-style;
            // Save builds the same path independently.
            string userDir = String.Format( "{0}\\Lanreren"
                , Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData ) );
            if ( !Directory.Exists( userDir ) )
            {
                Directory.CreateDirectory( userDir );
            }
            string configurationFilePath = String.Format( "{0}\\{1}", userDir, ApplicationConstants.ConfigurationFileName );
            if ( !File.Exists( configurationFilePath ) )
            {
                // A missing file yields an empty in-memory document; nothing is written to disk
                // until Save.
                Instance._file = new XDocument( new XDeclaration( "1.0", "utf-8", "yes" ),
                                        new XComment( "Lanreren XML configuration" ) );
            }
            else
            {
                try
                {
                    // An unreadable or malformed file is deleted and replaced by an empty
                    // document, so a corrupt file loses its settings instead of stopping startup.
                    using ( var stream = File.OpenRead( configurationFilePath ) ) Instance._file = XDocument.Load( stream );
                }
                catch ( Exception )
                {
                    File.Delete( configurationFilePath );
                    Instance._file = new XDocument( new XDeclaration( "1.0", "utf-8", "yes") );
                }
            }

            // If building the root element or the global section throws, the file is deleted and a
            // minimal document with an empty Global element is built in memory.
            try
            {
                if ( Instance._file.Element( ConfigurationTagName ) == null ) Instance._file.Add( new XElement( ConfigurationTagName ) );
                Instance._configurationElement = Instance._file.Element( ConfigurationTagName );
                LoadGlobalConfig();
            }
            catch ( Exception )
            {
                if ( File.Exists( configurationFilePath ) )
                {
                    File.Delete( configurationFilePath );
                }
                //create configuration file
                Instance._file = new XDocument( new XDeclaration( "1.0", "utf-8", "yes" ),
                                                new XComment( "Lanreren XML configuration" ) );
                Instance._configurationElement = new XElement( ConfigurationTagName );
                Instance._file.Add( Instance._configurationElement );
                Instance._globalConfigElement = new XElement( GlobalConfigurationTagName );
                Instance._configurationElement.Add( Instance._globalConfigElement );
            }

            // Only Module elements that have a name attribute are registered; the null value marks
            // them as not yet wrapped, which GetModuleConfiguration and Save rely on.
            var xElements =
                _configurationElement.Elements()
                                     .Where( xElement => xElement.Name == ModuleConfigurationTagName && xElement.Attribute( ModuleConfigurationNameAttributeName ) != null )
                                     .Select( xElement => xElement.Attribute( ModuleConfigurationNameAttributeName ).Value );
            foreach ( var configurationName in xElements )
            {
                // Dictionary.Add throws on a repeated key, so each module name is expected only
                // once in the file.
                this._cache.Add( configurationName, null );
            }

            this._initialized = true;
        }

        /// <summary>
        /// Saving here writes the file; clearing the flag makes a second Dispose or a later Save do
        /// nothing.
        /// </summary>
        public void Dispose()
        {
            if ( !_initialized ) return;
            Instance.Save();

            this._initialized = false;
        }

        /// <summary>
        /// Only the first element for each name is kept, and elements without a name are skipped.
        /// An element that ConfigurationReader cannot turn into an object is skipped silently.
        /// Because SaveGlobalConfig rebuilds the section from _globalCache alone, any skipped
        /// element is gone after the next save.
        /// </summary>
        private void LoadGlobalConfig()
        {
            XElement globalConfigElement = Instance._configurationElement.Element( GlobalConfigurationTagName );
            if ( globalConfigElement != null )
            {
                Instance._globalConfigElement = globalConfigElement;
            }
            else
            {
                Instance._globalConfigElement = new XElement( GlobalConfigurationTagName );
                Instance._configurationElement.Add( Instance._globalConfigElement );
            }
            foreach ( XElement element in _globalConfigElement.Elements() )
            {
                try
                {
                    XAttribute nameAttribute = element.Attribute( GlobalConfigurationNameAttributeName );
                    if ( nameAttribute == null || _globalCache.ContainsKey( nameAttribute.Value ) ) continue;
                    object obj = ConfigurationReader.CreateObject( element );
                    _globalCache.Add( nameAttribute.Value, obj );

                }
                catch ( Exception )
                {                            
                }
                
            }
        }

        private void SaveGlobalConfig()
        {
            // The section is rewritten entirely from the cache: each object is serialized by
            // ConfigurationWriter from its runtime type and tagged with its cache key as the name.
            _globalConfigElement.RemoveNodes();
            foreach ( string cacheKey in _globalCache.Keys )
            {
                object obj = _globalCache[cacheKey];
                XElement xElement = ConfigurationWriter.CreateElement( obj, obj.GetType() );
                xElement.SetAttributeValue( GlobalConfigurationNameAttributeName, cacheKey );
                _globalConfigElement.Add( xElement );
            }
        }

        public void Save()
        {
            if ( !_initialized)
                return;
            // module configurations that nobody asked for stay as they were read
            List<XElement> unloadedElements = _configurationElement.Elements( ModuleConfigurationTagName )
                .Where( xElement => xElement.Attribute( ModuleConfigurationNameAttributeName ) != null
                                    && _cache[xElement.Attribute( ModuleConfigurationNameAttributeName ).Value] == null ).ToList();
            // Clearing the root detaches everything, including the global element, which is
            // re-added first. Loaded modules follow in cache order and the untouched sections
            // captured above go last, so section order in the file can change across saves.
            _configurationElement.RemoveNodes();
            SaveGlobalConfig();
            _configurationElement.Add( _globalConfigElement );

            foreach ( string key in _cache.Keys )
            {
                if ( _cache[key] != null )
                {
                    XElement configurationXElement = _cache[key].FlushCache();
                    _configurationElement.Add( configurationXElement );
                }
            }
            _configurationElement.Add( unloadedElements );

            string configurationFilePath = String.Format( "{0}\\Lanreren\\{1}"
                , Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData )
                , ApplicationConstants.ConfigurationFileName );

            // The old file is deleted before writing; if deletion fails, the save is abandoned and
            // the file on disk keeps its previous content.
            if ( File.Exists( configurationFilePath ) )
            {
                try
                {
                    File.Delete( configurationFilePath );
                }
                catch ( Exception )
                {
                    //no sence to deal with it. just leave it as it is
                    return;
                }                
            }
            try
            {
                Instance._file.Save( configurationFilePath );
            }
            catch ( Exception )
            {
                // A write failure is reported to the user in a Windows Forms message box instead
                // of being thrown.
                System.Windows.Forms.MessageBox.Show( "Unable to save configuration.", "Save error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);

            }
        }

        /// <summary>
        /// Returns the existing wrapper when the name is known, loading it if needed. Otherwise it
        /// adds a new empty Module element to the root and caches its wrapper at once, so the next
        /// Save flushes it.
        /// </summary>
        public ModuleConfiguration CreateModuleConfiguration( string moduleName )
        {
            if ( ExistModuleConfiguration( moduleName ) )
            {
                return GetModuleConfiguration( moduleName );
            }
            XElement configurationElement = new XElement( ModuleConfigurationTagName
                , new XAttribute( ModuleConfigurationNameAttributeName, moduleName ) );
            _configurationElement.Add( configurationElement );
            _cache.Add( moduleName, new ModuleConfiguration( configurationElement, _globalCache ) );
            return _cache[moduleName];
        }
        
        /// <summary>
        /// Unknown names give null. A registered name whose value is still null is wrapped on first
        /// request around the first matching Module element, and the wrapper is cached so later
        /// calls return the same object.
        /// </summary>
        public ModuleConfiguration GetModuleConfiguration( string moduleName )
        {
            if ( !ExistModuleConfiguration( moduleName ) ) return null;
            if ( _cache[moduleName] == null )
            {
                IEnumerable<XElement> xElements =
                    _configurationElement.Elements().Where(
                        xElement =>
                        xElement.Name == ModuleConfigurationTagName &&
                        xElement.Attribute( ModuleConfigurationNameAttributeName ) != null &&
                        xElement.Attribute( ModuleConfigurationNameAttributeName ).Value == moduleName );
                // Null is returned without caching when no matching element is found.
                if ( xElements.Count() == 0 )
                {
                    return null;
                }
                _cache[moduleName] = new ModuleConfiguration( xElements.First() , _globalCache);
            }
            return _cache[moduleName];
        }

        public List<ModuleConfiguration> GetAllModuleConfigurations()
        {
            List<ModuleConfiguration> configurations = new List<ModuleConfiguration>();
            // Keys are copied first because GetModuleConfiguration writes into _cache during the
            // loop. The call also loads every section, so each is flushed from its wrapper on the
            // next Save; an entry can be null if its element was not found.
            foreach ( string moduleName in _cache.Keys.ToList() )
            {
                configurations.Add( GetModuleConfiguration( moduleName ) );
            }
            return configurations;
        }

        public bool ExistModuleConfiguration( string moduleName )
        {
            return _cache.ContainsKey( moduleName );
        }

        public List<string> GetAllModuleConfigurationNames()
        {
            // The names include sections that have not been loaded yet.
            return _cache.Keys.ToList();
        }
        #endregion

        #region Private Classes
        class ConfigurationInitializer
        {
            internal static readonly Configuration Instance = new Configuration();
        }
        #endregion
        #region Private Fields
        /// <summary>
        /// Keys are module names; a null value means the section is registered but not yet wrapped.
        /// </summary>
        private readonly IDictionary<string, ModuleConfiguration> _cache;
        /// <summary>
        /// Named global objects, passed to every ModuleConfiguration as this same dictionary.
        /// </summary>
        private readonly IDictionary<string, object> _globalCache;
        #endregion
    }
}
