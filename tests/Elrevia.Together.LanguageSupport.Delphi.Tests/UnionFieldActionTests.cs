using System.Linq;
using System.Resources;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.Tests;
using Xunit;

namespace Elrevia.Together.LanguageSupport.Delphi.Tests
{
	// The Delphi module loaded as the core does it (ModuleHost, whose resources give each key back).
	public class UnionFieldActionTests : ModuleHost
	{
		[Fact]
		public void RecordsOfDelphiOfferTheUnionFieldActionUnderTheTextOfThePartsStrings()
		{
			new DelphiModule().OnLoad();

			IAction union = myLoaded.OfType<ActionExtensionProvider>().SelectMany(p => p.Actions).Single(a => a.Id == "$create_union_field");
			Assert.Contains("delphi", union.GetLanguages().Cast<string>());
			System.Collections.Specialized.StringEnumerator subjects = union.GetSubjectMetaclasses();
			Assert.True(subjects.MoveNext());
			Assert.Equal("rc:Struct", subjects.Current);
			string key = union.GetUIDescriptors()[0].GetUIResourceText(ActionUIResource.Text);
			ResourceManager strings = new ResourceManager("Elrevia.Together.LanguageSupport.Delphi.Strings", typeof(DelphiModule).Assembly);
			Assert.Equal("Create union field", strings.GetString(key));
		}
	}
}
