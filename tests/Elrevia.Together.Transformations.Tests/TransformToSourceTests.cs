using System;
using System.IO;
using System.Linq;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Xunit;


namespace Elrevia.Together.Transformations.Tests
{
	public class TransformToSourceTests : IDisposable
	{
		readonly TestModel myModel = new TestModel();
		readonly Node myShape, myBase;

		// A design class Shape with a field, an operation and a generalization to Base.
		public TransformToSourceTests()
		{
			myBase = new Node("Class", "rc:design:Class", "mt:design:Class", myModel.Design, "$name", "Base", "$language", "design");
			myShape = new Node("Class", "rc:design:Class", "mt:design:Class", myModel.Design, "$name", "Shape", "$language", "design");
			new Node("Attribute", "rc:design:Attribute", "mt:design:Attribute", myShape,
				"$name", "size", "$typeName", "Integer", "@visibility", "private", "$language", "design");
			new Node("Operation", "rc:design:Operation", "mt:design:Operation", myShape,
				"$name", "Draw", "$UmlTextParams", "scale: Double", "$ReturnTypeName", "Boolean", "@visibility", "public", "$language", "design");
			Node generalization = new Node("GeneralizationLink", "rc:design:GeneralizationLink", null, myShape, "$language", "design");
			generalization.Source = myShape;
			generalization.Destination = myBase;
		}

		public void Dispose()
		{
			Directory.Delete(myModel.Folder, true);
		}

		[Fact]
		public void ModuleOffersTheActionInTheModelViewMenuForDesignElements()
		{
			AbstractAction action = (AbstractAction)TestModel.Action;

			Assert.Equal("$transform_to_source", action.Id);
			Assert.Equal((int)ActionUseArea.InModelViewContextMenu, action.UseAreas);
			Assert.Equal(new[] { "design" }, action.GetLanguages().Cast<string>().ToArray());
		}

		[Fact]
		public void AliasInTheNameMapNamesTheClass()
		{
			File.WriteAllText(Path.Combine(myModel.Folder, "NameMap.xml"),
				"<mapping-table><metaclass name=\"Class\"><map-entry name=\"Shape\" alias=\"TShape\" /></metaclass></mapping-table>");

			Assert.True(myModel.Transform(myShape));

			// a class of the design project's root goes to the unit named after the design project
			Node unit = myModel.Delphi.Child("rc:Namespace", "Design");
			Assert.NotNull(unit.Child("rc:Class", "TShape"));
			Assert.Null(unit.Child("rc:Class", "Shape"));
			// names met for the first time are recorded in the map
			Assert.Contains("name=\"Base\" alias=\"Base\" generated=\"true\"", File.ReadAllText(Path.Combine(myModel.Folder, "NameMap.xml")));
		}

		[Fact]
		public void NameMapIsSavedWholeWhenItComesOutShorterThanBefore()
		{
			// the map an earlier transform wrote, a comment added by hand; the operation Draw is new
			string map = Path.Combine(myModel.Folder, "NameMap.xml");
			File.WriteAllText(map, "<!-- TShape is named as in the VCL drawing unit; the other names are recorded by Transform to Source as it meets them. -->\n" +
				"<mapping-table>\n    <metaclass name=\"Class\">\n        <map-entry name=\"Shape\" alias=\"TShape\" />\n" +
				"        <map-entry name=\"Base\" alias=\"Base\" generated=\"true\" />\n    </metaclass>\n" +
				"    <metaclass name=\"Package\">\n        <map-entry name=\"Design\" alias=\"Design\" generated=\"true\" />\n    </metaclass>\n" +
				"    <metaclass name=\"Attribute\">\n        <map-entry name=\"size\" alias=\"size\" generated=\"true\" />\n    </metaclass>\n</mapping-table>\n");

			Assert.True(myModel.Transform(myShape));

			// the saved map reads again, with nothing of the old file left after it
			System.Xml.XmlDocument saved = new System.Xml.XmlDocument();
			saved.Load(map);
			Assert.Equal("Draw", saved.SelectSingleNode("//map-entry[@name='Draw']/@alias").Value);
		}

		[Fact]
		public void NothingSelectedIsNotTransformed()
		{
			Assert.False(myModel.Transform());

			Assert.Empty(myModel.Delphi.Children);
		}

		[Fact]
		public void WithoutASourceProjectNothingIsWrittenAndTheUserIsTold()
		{
			myModel.WithSourceProject = false;

			Assert.True(myModel.Transform(myShape));

			Assert.Empty(myModel.Delphi.Children);
			Assert.Equal(new[] { "Transformations.Error_CantFindDestProject" }, TestModel.Output);
		}

		[Fact]
		public void ClassTheTargetHoldsIsReportedAndNotWrittenAgain()
		{
			Node unit = new Node("rc:Namespace", "rc:Namespace", null, myModel.Delphi, "$name", "Design");
			unit.TakesChildren = true;
			Node existing = new Node("rc:Class", "rc:Class", null, unit, "$name", "Shape");

			Assert.True(myModel.Transform(myShape));

			Assert.Same(unit, myModel.Delphi.Children.Single());
			Assert.Same(existing, unit.Child("rc:Class", "Shape"));
			Assert.Empty(existing.Children);
			Assert.Single(TestModel.Output, "Transformations.Info_EntityExists");
		}
	}
}
