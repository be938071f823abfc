using System.Collections;
using Elrevia.Together.InternalAPI.Registrator;
using Xunit;

namespace Elrevia.Together.InternalAPI.Tests
{
	public class RegistratorTests
	{
		private static OrderedPriorityRegistrator CreateRegistrator()
		{
			IValueComparator strings = ValueComparatorAccess.getStringComparator();
			return new OrderedPriorityRegistrator(new IValueComparator[] { strings, strings });
		}

		[Fact]
		public void ExactRegistrationOutranksWildcardAndDefaultAndTiesKeepRegistrationOrder()
		{
			OrderedPriorityRegistrator registrator = CreateRegistrator();
			registrator.registerItem(new object[] { null }, "default");
			registrator.registerItem(new object[] { "*" }, "any");
			registrator.registerItem(new object[] { "Class", "cs" }, "class-cs");
			registrator.registerItem(new object[] { "Class" }, "class");

			Assert.Equal("class-cs", registrator.getRegistryItem(new object[] { "Class", "cs" }, true));
			Assert.Equal("class", registrator.getRegistryItem(new object[] { "Class", "java" }, true));
			// a wildcard weighs as much as a default registration; of equal weights the first registered wins
			Assert.Equal("default", registrator.getRegistryItem(new object[] { "Package" }, true));

			ArrayList all = new ArrayList(registrator.getRegistryItems(new object[] { "Class", "cs" }, false));
			Assert.Equal(new object[] { "class-cs", "class", "default", "any" }, all.ToArray());
		}

		[Fact]
		public void EarlierKeyOutweighsLaterKeys()
		{
			OrderedPriorityRegistrator registrator = CreateRegistrator();
			registrator.registerItem(new object[] { "*", "cs" }, "any-cs");
			registrator.registerItem(new object[] { "Class", "*" }, "class-any");

			Assert.Equal("class-any", registrator.getRegistryItem(new object[] { "Class", "cs" }, true));
		}

		[Fact]
		public void NoMatchAndNoInputGiveNothing()
		{
			OrderedPriorityRegistrator registrator = CreateRegistrator();
			registrator.registerItem(new object[] { "Class" }, "class");

			Assert.False(registrator.registerItem(new object[] { "Class" }, null));
			Assert.Null(registrator.getRegistryItem(new object[] { "Package" }, true));
			Assert.Empty(registrator.getRegistryItems(new object[] { "Package" }, false));
			Assert.Null(registrator.getRegistryItems(new object[0], false));
		}

		[Fact]
		public void KeySingleItemRegistratorReplacesItemUnderTheSameKeys()
		{
			KeySingleItemRegistrator registrator = new KeySingleItemRegistrator();
			Assert.True(registrator.registerItem(new object[] { "diagram", "Class" }, "first"));
			Assert.True(registrator.registerItem(new object[] { "diagram", "Class" }, "second"));
			registrator.registerItem(new object[] { "diagram", "Package" }, "package");

			Assert.Equal("second", registrator.getRegistryItem(new object[] { "diagram", "Class" }));
			Assert.Null(registrator.getRegistryItem(new object[] { "model", "Class" }));
			Assert.Empty(registrator.getRegistryItems(new object[] { "model", "Class" }));
			Assert.False(registrator.registerItem(new object[0], "item"));
		}

		[Fact]
		public void ComposedOneKeyRegistratorLooksUpByExactKeyThenPriority()
		{
			IValueComparator strings = ValueComparatorAccess.getStringComparator();
			ComposedOneKeyRegistrator registrator = new ComposedOneKeyRegistrator(new IValueComparator[] { strings });
			registrator.registerItem("Class", new object[] { "*" }, "class-any");
			registrator.registerItem("Class", new object[] { "cs" }, "class-cs");
			registrator.registerItem("Package", new object[] { "cs" }, "package-cs");

			Assert.Equal("class-cs", registrator.getRegistryItem("Class", new object[] { "cs" }));
			Assert.Equal("class-any", registrator.getRegistryItem("Class", new object[] { "java" }));
			Assert.Null(registrator.getRegistryItem("Interface", new object[] { "cs" }));
			Assert.False(registrator.registerItem(null, new object[] { "cs" }, "item"));
		}
	}
}
