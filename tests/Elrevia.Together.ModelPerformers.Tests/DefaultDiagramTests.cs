using System.IO;
using Elrevia.Together.ModelBasics.Tests;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using Moq;
using Xunit;

namespace Elrevia.Together.ModelPerformers.Tests
{
	// 048's model host on a UML 1.5 design project, with the class diagram (008, which registers this part's
	// default diagram performers) and the UML 1.x design elements (026) loaded as the plugin manager loads them.
	public class DefaultDiagramHost : ModelHost
	{
		static DefaultDiagramHost()
		{
			// The core sets the licence manager; this one allows nothing.
			Elrevia.Together.InternalAPI.License.LicenseManagerAccess.LicenseManager = new Mock<Elrevia.Together.InternalAPI.License.ILicenseManager>().Object;
		}

		public DefaultDiagramHost() : base("Elrevia.Together.DiagramClass", "Elrevia.Together.UMLDiagrams1x")
		{
		}

		protected override UMLVersion Version { get { return UMLVersion.UML15; } }
	}

	public class DefaultDiagramTests : IClassFixture<DefaultDiagramHost>
	{
		readonly DefaultDiagramHost myHost;

		public DefaultDiagramTests(DefaultDiagramHost host)
		{
			myHost = host;
		}

		// The project's own diagram takes its name from the project: the Object Inspector's Name row may not
		// write one, which renamed only its file.
		[Fact]
		public void TheProjectsOwnDiagramRefusesANameAndKeepsItsFile()
		{
			ReferenceCollection diagram = ModelAccess.getInstance().childEntities().next().childReferenceCollections().next();
			string[] files = Directory.GetFiles(myHost.Folder, "*", SearchOption.AllDirectories);

			Assert.False(diagram.canSetPropertyValue("$name", "Overview"));
			Assert.Null(diagram.setPropertyValue("$name", "Overview"));

			Assert.Equal(files, Directory.GetFiles(myHost.Folder, "*", SearchOption.AllDirectories));
		}
	}
}
