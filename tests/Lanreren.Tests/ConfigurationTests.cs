/*
 * Checks that values survive a trip through XML. ReadBack writes a value with
 * ConfigurationWriter.CreateElement under its runtime type and reads the element back with
 * ConfigurationReader.CreateObject. The values covered are primitives, arrays holding nulls,
 * lists, dictionaries, decimals, dates, enums, nullable items and mixed object items. Further
 * tests show that number text does not depend on the current culture, that ModuleConfiguration
 * keeps an enum through FlushCache, and that malformed elements read back as null instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using ApplicationInterface;
using Xunit;

namespace Lanreren.Tests
{
	public class ConfigurationTests
	{
		/// <summary>
		/// The element's type comes from value.GetType(), so value must not be null.
		/// </summary>
		private static object ReadBack(object value)
		{
			return ConfigurationReader.CreateObject(ConfigurationWriter.CreateElement(value, value.GetType()));
		}

		[Fact]
		public void WrittenValuesReadBack()
		{
			var order = new Dictionary<string, int> { { "a.dll", 2 }, { "b.dll", 1 } };
			var active = new Dictionary<string, bool> { { "a.dll", true } };

			Assert.Equal(42, ReadBack(42));
			Assert.Equal("Error", ReadBack("Error"));
			// The null item must come back as null, not as an empty string.
			Assert.Equal(new[] { "x", null }, ReadBack(new[] { "x", null }));
			Assert.Equal(new List<int> { 3, 4 }, ReadBack(new List<int> { 3, 4 }));
			Assert.Equal(order, ReadBack(order));
			Assert.Equal(active, ReadBack(active));
			Assert.Equal(1.5m, ReadBack(1.5m));
			Assert.Equal(new DateTime(2026, 12, 11, 9, 42, 45), ReadBack(new DateTime(2026, 12, 11, 9, 42, 45)));
			Assert.Equal(LoggerMessageType.Error, ReadBack(LoggerMessageType.Error));
			// Nullable items and items of mixed types in a List<object> need each item to carry
			// its own type.
			Assert.Equal(new List<int?> { 1, null }, ReadBack(new List<int?> { 1, null }));
			Assert.Equal(new List<object> { 1, "a" }, ReadBack(new List<object> { 1, "a" }));
		}

		[Fact]
		public void NumbersWrittenInOneCultureReadBackInAnother()
		{
			// The culture is kept here and restored in finally, so later tests in the process see
			// the culture they started with.
			var culture = CultureInfo.CurrentCulture;
			try
			{
				// Under de-DE, 1.5 formatted with the current culture gives "1,5", which en-US
				// reads differently. Reading back equal values shows that the text does not depend
				// on the current culture.
				CultureInfo.CurrentCulture = new CultureInfo("de-DE");
				var numbers = new object[] { 1.5, 2.5f, 3.5m };
				var elements = Array.ConvertAll(numbers, number => ConfigurationWriter.CreateElement(number, number.GetType()));
				CultureInfo.CurrentCulture = new CultureInfo("en-US");
				Assert.Equal(numbers, Array.ConvertAll(elements, ConfigurationReader.CreateObject));
			}
			finally
			{
				CultureInfo.CurrentCulture = culture;
			}
		}

		[Fact]
		public void ModuleConfigurationKeepsValueTypesAndRefusesOtherClasses()
		{
			// This starts from an empty Module element and an empty cache.
			var configuration = new ModuleConfiguration(new XElement("Module"), new Dictionary<string, object>());

			configuration.Set("level", LoggerMessageType.Error);

			// A Get straight after Set can come from the cache. The next line goes through
			// FlushCache to XML and a new ModuleConfiguration, so the enum type must be kept in
			// the element itself.
			Assert.Equal(LoggerMessageType.Error, configuration.Get("level"));
			Assert.Equal(LoggerMessageType.Error, new ModuleConfiguration(configuration.FlushCache(), new Dictionary<string, object>()).Get("level"));
			Assert.Throws<NotSupportedException>(() => configuration.Set("other", new object()));
		}

		/// <summary>
		/// Each element is malformed in one way: no kind attribute; "one" in place of a number; a
		/// count of 2 with one item; a count of 2 with no items; and a Pair that holds only an
		/// empty Value.
		/// </summary>
		[Theory]
		[InlineData("<Items type='System.Int32'><Value>1</Value></Items>")]
		[InlineData("<Items kind='Primitive' type='System.Int32'><Value>one</Value></Items>")]
		[InlineData("<Items kind='Array' type='System.Int32[]' count='2'><Items kind='Primitive' type='System.Int32'><Value>1</Value></Items></Items>")]
		[InlineData("<Items kind='List' type='System.Collections.Generic.List`1[System.Int32]' count='2'></Items>")]
		[InlineData("<Items kind='Dictionary' type='System.Collections.Generic.Dictionary`2[System.String,System.Int32]' count='1'><Pair><Value /></Pair></Items>")]
		public void MalformedElementReadsAsNull(string element)
		{
			Assert.Null(ConfigurationReader.CreateObject(XElement.Parse(element)));
		}
	}
}
