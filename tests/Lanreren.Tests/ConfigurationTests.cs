using System.Collections.Generic;
using System.Xml.Linq;
using Xunit;

namespace Lanreren.Tests
{
	public class ConfigurationTests
	{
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
			Assert.Equal(new[] { "x", null }, ReadBack(new[] { "x", null }));
			Assert.Equal(new List<int> { 3, 4 }, ReadBack(new List<int> { 3, 4 }));
			Assert.Equal(order, ReadBack(order));
			Assert.Equal(active, ReadBack(active));
		}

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
