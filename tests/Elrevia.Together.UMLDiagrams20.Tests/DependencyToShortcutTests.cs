using System.Text.RegularExpressions;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Xunit;

namespace Elrevia.Together.UMLDiagrams20.Tests
{
	public partial class Diagrams20Tests
	{
		// A dependency to a shortcut of another package's class, with a shortcut of that package (which lists the
		// class) on the diagram too: the diagram's file holds the link once, as the drawn one (issue 147 point 4).
		[Fact]
		public void ADependencyToAClassShortcutIsWrittenOnceInTheDiagramsFile()
		{
			string file = CreateDiagram("$create_class_diagram_20", "rc:Design Class Diagram 20", "Shortcuts", "ClassDiagram20");
			Entity user = CreateOnDiagram("$create_class_20", "rc:design:Class20", "User");
			IDSPackage pkgA = DesignModelAccess.Model.CreatePackage((IDSPackage)Design(Project()), "pkgA", null, null, false);
			pkgA.CreateNode("Class20", pkgA).setProperty("$name", "Rect");
			DesignModelAccess.Model.FireChangeEvent();
			Entity package = (Entity)myModel.findElement(pkgA.Uid);
			Entity rect = package.childEntities().next();
			Assert.True(myModel.getCopyHelper().PasteShortcut(new Element[] { rect }, myDiagram, myModel.createEntityTemplate()));
			Assert.True(myModel.getCopyHelper().PasteShortcut(new Element[] { package }, myDiagram, myModel.createEntityTemplate()));
			Assert.NotNull(((ReferenceCollection)myDiagram).FindReferenceForOrigin(package).addReference(rect, null));
			Entity dependency = Link(user, "Dependency20", rect);
			DesignModelAccess.Model.SaveStorage((IDSStorage)Design(Project()));
			Assert.Single(Regex.Matches(System.IO.File.ReadAllText(file), "design:link:::" + Design(dependency).Uid));
		}
	}
}
