/*
 * Holds one module's settings as named values. They are read from the module's XML element at
 * construction into a local cache and written back by FlushCache. A global dictionary passed in by
 * the creator sits behind the local one, so lookups try local first and then global. Values are
 * cloned on the way in and out, so changing a returned list or dictionary does not change the
 * stored one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using ApplicationInterface;

namespace Lanreren
{
	public class ModuleConfiguration : IConfiguration
	{
		private const string NameAttributeName = "name";

		private readonly XElement _configuration;
		private readonly IDictionary<string, object> _localCache;
		private readonly IDictionary<string, object> _globalCache;

		public object this[string name]
		{
			get { return Get(name); }
			set { Set(name, value); }
		}

		public ModuleConfiguration(XElement configuration, IDictionary<string,object> globalConfiguration)
		{
			_configuration = configuration;
			_globalCache = globalConfiguration;
			_localCache = new Dictionary<string, object>();
			FillCacheWithValues();
		}

		/// <summary>
		/// Only elements with a name attribute count, and a repeated name keeps its first value.
		/// Any exception while reading an element drops just that element.
		/// </summary>
		private void FillCacheWithValues()
		{
			foreach (var element in _configuration.Elements())
			{
				try
				{
					var attribute = element.Attribute(NameAttributeName);
					if (attribute == null || _localCache.ContainsKey(attribute.Value))
					{
						continue;
					}
					var value = ConfigurationReader.CreateObject(element);
					_localCache.Add(attribute.Value, value);
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// The element is rebuilt from the local cache alone; global values are not written into
		/// it.
		/// </summary>
		internal XElement FlushCache()
		{
			_configuration.RemoveNodes();
			foreach (var key in _localCache.Keys)
			{
				var value = _localCache[key];
				var element = ConfigurationWriter.CreateElement(value, value.GetType());
				element.SetAttributeValue(NameAttributeName, key);
				_configuration.Add(element);
			}
			return _configuration;
		}

		/// <summary>
		/// Boxed value types and strings are returned as they are, and arrays get a shallow copy.
		/// Generic lists and dictionaries are rebuilt item by item, with each item cloned. Any
		/// other type throws, so Set and SetGlobal refuse such values.
		/// </summary>
		private object Clone(object source)
		{
			if (source == null)
			{
				return null;
			}
			var sourceType = source.GetType();
			if (sourceType.IsValueType)
			{
				return source;
			}
			if (sourceType == typeof(string))
			{
				return (source as string).Clone();
			}
			if (sourceType.IsArray)
			{
				return (source as Array).Clone();
			}
			if (sourceType.IsGenericType && source is IList)
			{
				var target = (IList)Activator.CreateInstance(sourceType);
				foreach (var item in (IList)source)
				{
					target.Add(Clone(item));
				}
				return target;
			}
			if (sourceType.IsGenericType && source is IDictionary)
			{
				var target = (IDictionary)Activator.CreateInstance(sourceType);
				foreach (DictionaryEntry item in (IDictionary)source)
				{
					target.Add(Clone(item.Key), Clone(item.Value));
				}
				return target;
			}
			throw new NotSupportedException("A configuration value of type " + sourceType + " cannot be kept.");
		}

		internal void SetGlobal(string name, object value)
		{
			if (string.IsNullOrEmpty(name) || value == null)
			{
				return;
			}
			if (_globalCache.ContainsKey(name))
			{
				_globalCache[name] = Clone(value);
				return;
			}
			_globalCache.Add(name, Clone(value));
		}

		internal object GetGlobal(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			if (_globalCache.ContainsKey(name))
			{
				return Clone(_globalCache[name]);
			}
			return null;
		}

		internal void RemoveGlobal(string name)
		{
			if (_globalCache.ContainsKey(name))
			{
				_globalCache.Remove(name);
			}
		}

		/// <summary>
		/// Empty names and null values are ignored, so a setting can only be cleared with Remove.
		/// </summary>
		public void Set(string name, object value)
		{
			if (string.IsNullOrEmpty(name) || value == null)
			{
				return;
			}
			if (_localCache.ContainsKey(name))
			{
				_localCache[name] = Clone(value);
				return;
			}
			_localCache.Add(name, Clone(value));
		}

		public object Get(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			// A local value hides a global one of the same name.
			if (_localCache.ContainsKey(name))
			{
				return Clone(_localCache[name]);
			}
			if (_globalCache.ContainsKey(name))
			{
				return Clone(_globalCache[name]);
			}
			return null;
		}

		/// <summary>
		/// Only the local value is removed; a global value of that name stays visible through Get.
		/// </summary>
		public void Remove(string name)
		{
			if (_localCache.ContainsKey(name))
			{
				_localCache.Remove(name);
			}
		}

		public Type Type(string name)
		{
			if (_localCache.ContainsKey(name))
			{
				return _localCache[name].GetType();
			}
			if (_globalCache.ContainsKey(name))
			{
				return _globalCache[name].GetType();
			}
			return null;
		}

		public bool Exists(string name)
		{
			return (_localCache.ContainsKey(name) || ExistsGlobal(name));
		}

		public bool ExistsGlobal(string name)
		{
			return _globalCache.ContainsKey(name);
		}
	}
}
