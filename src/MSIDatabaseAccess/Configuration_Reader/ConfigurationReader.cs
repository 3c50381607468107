/*
 * Rebuilds objects from the XML that ConfigurationWriter produces. CreateObject reads each
 * element's kind attribute and hands the element to a builder for primitives, arrays, lists or
 * dictionaries. The collection builders call CreateObject again for every child, so nesting can go
 * to any depth. Missing attributes, unknown kinds, unparsable numbers or booleans, and count
 * mismatches yield null, but the reflection and type conversion calls can still throw to the
 * caller.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Lanreren
{
	public static class ConfigurationReader
	{
		private const string ElementTagName = "Items";
		private const string KindAttributeName = "kind";
		private const string TypeAttributeName = "type";
		private const string CountAttributeName = "count";
		private const string NullKindValue = "Null";
		private const string PrimitiveKindValue = "Primitive";
		private const string PrimitiveTagName = "Value";
		private const string ArrayKindValue = "Array";
		private const string ListKindValue = "List";
		private const string DictionaryKindValue = "Dictionary";
		private const string DictionaryKeyTagName = "Key";
		private const string DictionaryValueTagName = "Value";

		public static object CreateObject(XElement xElement)
		{
			// An element without a kind attribute becomes null, the same as an unknown kind.
			var kindValue = xElement.Attribute(KindAttributeName);
			if (kindValue == null)
			{
				return null;
			}
			switch (kindValue.Value)
			{
				case NullKindValue:
					return null;
				case PrimitiveKindValue:
					return CreatePrimitiveObject(xElement);
				case ArrayKindValue:
					return CreateArrayObject(xElement);
				case ListKindValue:
					return CreateListObject(xElement);
				case DictionaryKindValue:
					return CreateDictionaryObject(xElement);
				default:
					return null;
			}
		}

		/// <summary>
		/// Expects a type attribute holding a full type name and a Value child holding the text.
		/// Example: type "System.Int32" with Value "42" returns a boxed 42, while Value "x" returns
		/// null.
		/// </summary>
		private static object CreatePrimitiveObject(XElement xElement)
		{
			var typeAttribute = xElement.Attribute(TypeAttributeName);
			var primitiveElement = xElement.Element(PrimitiveTagName);
			if (typeAttribute == null || primitiveElement == null)
			{
				return null;
			}
			switch (typeAttribute.Value)
			{
				case "System.Boolean":
					bool boolValue;
					if (bool.TryParse(primitiveElement.Value, out boolValue))
					{
						return boolValue;
					}
					break;
				case "System.Int32":
					int intValue;
					if (int.TryParse(primitiveElement.Value, out intValue))
					{
						return intValue;
					}
					break;
				case "System.Int16":
					short shortValue;
					if (short.TryParse(primitiveElement.Value, out shortValue))
					{
						return shortValue;
					}
					break;
				case "System.Int64":
					long longValue;
					if (long.TryParse(primitiveElement.Value, out longValue))
					{
						return longValue;
					}
					break;
				case "System.Double":
					double doubleValue;
					// Doubles and floats are parsed with the invariant culture, so "1.5" reads the
					// same under any current culture.
					if (double.TryParse(primitiveElement.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out doubleValue))
					{
						return doubleValue;
					}
					break;
				case "System.Single":
					float floatValue;
					if (float.TryParse(primitiveElement.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue))
					{
						return floatValue;
					}
					break;
				case "System.String":
					return primitiveElement.Value;
				default:
					// other value types (decimal, DateTime, enums...) of any loaded assembly
					var type = AppDomain.CurrentDomain.GetAssemblies()
						.Select(assembly => assembly.GetType(typeAttribute.Value)).FirstOrDefault(found => found != null);
					// The first loaded assembly that knows the name wins. The converter throws if
					// the text does not fit the type, and a name that no assembly knows gives
					// null.
					if (type != null)
					{
						return TypeDescriptor.GetConverter(type).ConvertFromInvariantString(primitiveElement.Value);
					}
					break;
			}
			return null;
		}

		/// <summary>
		/// Expects the array type name in type, e.g. "System.Int32[]", and the length in count; the
		/// element type is taken from that array type. Each child element fills the next slot in
		/// document order.
		/// </summary>
		private static object CreateArrayObject(XElement xElement)
		{
			var typeAttribute = xElement.Attribute(TypeAttributeName);
			var countAttribute = xElement.Attribute(CountAttributeName);
			if (typeAttribute == null || countAttribute == null)
			{
				return null;
			}
			long count;
			if (!long.TryParse(countAttribute.Value, out count))
			{
				return null;
			}
			var xArray = Array.CreateInstance(System.Type.GetType(typeAttribute.Value).GetElementType(), count);
			if (xArray == null)
			{
				return null;
			}
			long i = 0;
			foreach (var child in xElement.Elements())
			{
				var item = CreateObject(child);
				xArray.SetValue(item, i++);
			}
			// Fewer children than count leave the array short of its declared length, and the
			// whole array is rejected.
			if (i != count)
			{
				return null;
			}
			return xArray;
		}

		/// <summary>
		/// Creates the list type named in type with its parameterless constructor and adds each
		/// child's object, nulls included. The count is checked only after filling, so a list whose
		/// size differs from count is discarded.
		/// </summary>
		private static object CreateListObject(XElement xElement)
		{
			var typeAttribute = xElement.Attribute(TypeAttributeName);
			var countAttribute = xElement.Attribute(CountAttributeName);
			if (typeAttribute == null || countAttribute == null)
			{
				return null;
			}
			var list = Activator.CreateInstance(System.Type.GetType(typeAttribute.Value)) as IList;
			if (list == null)
			{
				return null;
			}
			foreach (var child in xElement.Elements())
			{
				var item = CreateObject(child);
				list.Add(item);
			}
			long count;
			if (!long.TryParse(countAttribute.Value, out count))
			{
				return null;
			}
			if (count != list.Count)
			{
				return null;
			}
			return list;
		}

		/// <summary>
		/// Each child is a pair holding Key and Value elements, each of which wraps one Items
		/// element. A missing Key or Value, or a key that reads as null, rejects the whole
		/// dictionary, while values may be null. The count attribute must exist but is not compared
		/// with the number of pairs.
		/// </summary>
		private static object CreateDictionaryObject(XElement xElement)
		{
			var typeAttribute = xElement.Attribute(TypeAttributeName);
			var countAttribute = xElement.Attribute(CountAttributeName);
			if (typeAttribute == null || countAttribute == null)
			{
				return null;
			}
			var dictionary = Activator.CreateInstance(System.Type.GetType(typeAttribute.Value)) as IDictionary;
			if (dictionary == null)
			{
				return null;
			}
			foreach (var pairItem in xElement.Elements())
			{
				var key = pairItem.Element(DictionaryKeyTagName);
				if (key == null)
				{
					return null;
				}
				var keyValue = CreateObject(key.Element(ElementTagName));
				if (keyValue == null)
				{
					return null;
				}
				var value = pairItem.Element(DictionaryValueTagName);
				if (value == null)
				{
					return null;
				}
				var dictionaryValue = CreateObject(value.Element(ElementTagName));
				dictionary.Add(keyValue, dictionaryValue);
			}
			return dictionary;
		}
	}
}
