/*
 * Turns a configuration value into an Items element that ConfigurationReader can rebuild.
 * CreateElement picks the form from the value's runtime type and recurses through arrays, generic
 * lists and generic dictionaries, so every nested value gets its own Items element with kind and
 * type attributes. Values of any other reference type produce null.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Lanreren
{
	public static class ConfigurationWriter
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
		private const string DictionaryPairTagName = "Pair";
		private const string DictionaryKeyTagName = "Key";
		private const string DictionaryValueTagName = "Value";

		/// <summary>
		/// elementType is used only when value is null, to record the declared type; otherwise it
		/// is replaced. In the collection writers, XElement.Add ignores a null return for an
		/// unsupported item, so that item leaves no child.
		/// </summary>
		public static XElement CreateElement(object value, Type elementType)
		{
			if (value == null)
			{
				return CreateNullElement(elementType);
			}
			// the value's own type chooses, not the declared one (an item type of object or an interface)
			elementType = value.GetType();
			if (elementType.IsValueType)
			{
				return CreatePrimitiveElement(value);
			}
			if (elementType == typeof(string))
			{
				return CreatePrimitiveElement(value);
			}
			if (elementType.IsArray)
			{
				return CreateArrayElement(value);
			}
			if (elementType.IsGenericType && value is IList)
			{
				return CreateListElement(value);
			}
			if (elementType.IsGenericType && value is IDictionary)
			{
				return CreateDictionaryElement(value);
			}
			return null;
		}

		/// <summary>
		/// The type attribute keeps the declared type and the Value child is a placeholder; the
		/// reader returns null from the kind alone.
		/// </summary>
		private static XElement CreateNullElement(Type elementType)
		{
			return new XElement(
				ElementTagName,
				new XAttribute(KindAttributeName, NullKindValue),
				new XAttribute(TypeAttributeName, elementType),
				new XElement(PrimitiveTagName, "null"));
		}

		/// <summary>
		/// Value types and strings are written with Convert.ToString in the invariant culture, e.g.
		/// 1.5 as "1.5" and true as "True". The runtime type name goes in the type attribute.
		/// </summary>
		private static XElement CreatePrimitiveElement(object value)
		{
			return new XElement(
				ElementTagName,
				new XAttribute(KindAttributeName, PrimitiveKindValue),
				new XAttribute(TypeAttributeName, value.GetType()),
				new XElement(PrimitiveTagName, Convert.ToString(value, CultureInfo.InvariantCulture)));
		}

		/// <summary>
		/// The count is the array's Length. Items are written in enumeration order, which the
		/// reader follows when filling slots.
		/// </summary>
		private static XElement CreateArrayElement(object value)
		{
			var array = value as Array;
			var xElement = new XElement(
				ElementTagName,
				new XAttribute(KindAttributeName, ArrayKindValue),
				new XAttribute(TypeAttributeName, value.GetType()),
				new XAttribute(CountAttributeName, array.Length));
			var itemType = value.GetType().GetElementType();
			foreach (var item in array)
			{
				var child = CreateElement(item, itemType);
				xElement.Add(child);
			}
			return xElement;
		}

		private static XElement CreateListElement(object value)
		{
			var list = value as IList;
			var xElement = new XElement(
				ElementTagName,
				new XAttribute(KindAttributeName, ListKindValue),
				new XAttribute(TypeAttributeName, value.GetType()),
				new XAttribute(CountAttributeName, list.Count));
			var genericArgument = value.GetType().GetGenericArguments().First();
			foreach (var item in list)
			{
				var child = CreateElement(item, genericArgument);
				xElement.Add(child);
			}
			return xElement;
		}

		private static XElement CreateDictionaryElement(object value)
		{
			var dictionary = value as IDictionary;
			var xElement = new XElement(
				ElementTagName,
				new XAttribute(KindAttributeName, DictionaryKindValue),
				new XAttribute(TypeAttributeName, value.GetType()),
				new XAttribute(CountAttributeName, dictionary.Count));
			// For Dictionary<string,int> the generic arguments are [String, Int32]: the first is
			// the key type and the last is the value type. Each entry becomes Pair > Key > Items
			// and Pair > Value > Items.
			var args = value.GetType().GetGenericArguments();
			foreach (DictionaryEntry pair in dictionary)
			{
				var type = args.First();
				var key = CreateElement(pair.Key, type);
				type = args.Last();
				var item = CreateElement(pair.Value, type);
				xElement.Add(new XElement(DictionaryPairTagName, new XElement(DictionaryKeyTagName, key), new XElement(DictionaryValueTagName, item)));
			}
			return xElement;
		}
	}
}
