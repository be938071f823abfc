using System.Collections.Generic;
using System.Linq;
using Moq;
using Xunit;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.InternalAPI.Tests
{
	public class PropertyUtilsTests
	{
		[Fact]
		public void FewerValuesThanTheElementHasLeaveOnlyTheNewOnes()
		{
			// a class with three stereotypes is given one in the object inspector
			List<string> values = new List<string> { "beta", "alpha", "gamma" };
			List<Property> properties = values.Select((v, i) =>
			{
				Mock<Property> property = new Mock<Property>();
				property.Setup(p => p.setValue(It.IsAny<string>())).Callback((string s) => values[i] = s);
				return property.Object;
			}).ToList();
			Mock<Element> element = new Mock<Element>();
			element.As<PropertyMap>().Setup(m => m.properties("@stereotype")).Returns(() => Enumerate(properties));

			PropertyUtils.ChangeMultiProperty(element.Object, "@stereotype", new[] { "alpha" });

			Assert.Equal(new[] { "alpha" }, values.Where(v => v != null));
		}

		private static PropertyEnumeration Enumerate(List<Property> properties)
		{
			int next = 0;
			Mock<PropertyEnumeration> enumeration = new Mock<PropertyEnumeration>();
			enumeration.Setup(e => e.hasMoreElements()).Returns(() => next < properties.Count);
			enumeration.Setup(e => e.next()).Returns(() => properties[next++]);
			return enumeration.Object;
		}
	}
}
