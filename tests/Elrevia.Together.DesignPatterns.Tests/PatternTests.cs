using System.Collections;
using System.Linq;
using System.Windows.Forms;
using Elrevia.Together.DesignPatterns.Actions;
using Elrevia.Together.DesignPatterns.Core.Pattern;
using Elrevia.Together.DesignPatterns.Core.Templet;
using Elrevia.Together.DesignPatterns.Model.Utils;
using Elrevia.Together.DesignPatterns.InternalAPI.Registry;
using Elrevia.Together.DesignPatterns.UI;
using Elrevia.Together.DesignPatterns.UI.Templet;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.DesignPatterns;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Moq;
using Xunit;

namespace Elrevia.Together.DesignPatterns.Tests
{
	public class PatternTests
	{
		private const string ClassWithSubclass = "{8E3B6C1A-4F2D-4B7E-9C1A-2D5F7E9A0B11}";

		private readonly TestServices myServices = TestServices.Instance;

		[Fact]
		public void OrganizerListsTheShippedPatternsTree()
		{
			using (PatternOrganizerDialog dialog = new PatternOrganizerDialog())
			{
				TreeNode folder = dialog.Nodes.Cast<TreeNode>().Single(n => n.Text == "Patterns");
				Assert.Equal(new[] { "Class with Subclass", "Inheritance", "Stub Implementation", "Create stub", "Create proxy" },
					folder.Nodes.Cast<TreeNode>().Select(n => n.Text));
			}
		}

		[Fact]
		public void RegistryDialogListsTheRegisteredPatterns()
		{
			using (PatternRegistryDialog dialog = new PatternRegistryDialog(null))
			{
				dialog.Show();
				Application.DoEvents();
				ListView list = (ListView)dialog.Controls.Find("m_PatternListView", true).Single();
				string[] names = list.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
				Assert.Contains("Class with Subclass", names);
				Assert.Contains("Inheritance", names);
			}
		}

		[Fact]
		public void SharedPatternRootsAddTheirPatternsAndTree()
		{
			string root = System.IO.Path.Combine(myServices.UserFolder, "shared");
			System.IO.Directory.CreateDirectory(System.IO.Path.Combine(root, "templets"));
			string shipped = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Templates", "Patterns", "templets", "Design", "ClassWithSubclass.xml");
			System.IO.File.WriteAllText(System.IO.Path.Combine(root, "templets", "Team.xml"),
				System.IO.File.ReadAllText(shipped).Replace(ClassWithSubclass, "{6F1E0C22-9A4B-4C3D-8E5F-7A6B5C4D3E2F}").Replace("\"Class with Subclass\"", "\"Team Pattern\""));
			System.IO.File.WriteAllText(System.IO.Path.Combine(root, "ShortcutRegistry.xml"),
				"<shortcuts version=\"3.5\"><shortcut name=\"Team\" type=\"folder\" visible=\"y\">" +
				"<shortcut name=\"Team Pattern\" type=\"shortcut\" upid=\"{6F1E0C22-9A4B-4C3D-8E5F-7A6B5C4D3E2F}\" visible=\"y\" /></shortcut></shortcuts>");
			using (PatternOrganizerDialog organizer = new PatternOrganizerDialog())
			{
				try
				{
					organizer.SetSharedRoots(new[] { root });

					using (SharedPatternsRoots roots = new SharedPatternsRoots())
						Assert.Equal(new[] { root }, ((ListView)roots.Controls.Find("listRoots", true).Single()).Items.Cast<ListViewItem>().Select(i => i.Text));
					TreeNode team = organizer.Nodes.Cast<TreeNode>().Single(n => n.Text == "Team");
					Assert.Equal("Team Pattern", team.Nodes.Cast<TreeNode>().Single().Text);
					Assert.IsType<TempletPattern>(PatternManagerAccess.Manager.GetPattern("{6F1E0C22-9A4B-4C3D-8E5F-7A6B5C4D3E2F}"));
				}
				finally
				{
					organizer.SetSharedRoots(new string[0]);
				}
			}
		}

		[Fact]
		public void AnOldClassDiagramTempletGetsItsContainersInTheCurrentFormat()
		{
			string file = System.IO.Path.Combine(myServices.UserFolder, "OldTeam.xml");
			System.IO.File.WriteAllText(file, "<tgroot version=\"2.0\"><patternheader><upid value=\"OldTeam\" />" +
				"<diagrams value=\"Class Diagram\" /></patternheader></tgroot>");
			Elrevia.Together.DesignPatterns.Core.Registry.IO.HeaderLoader header = new Elrevia.Together.DesignPatterns.Core.Registry.IO.HeaderLoader();

			Assert.True(header.Load(file));
			Assert.Equal("Project," + Elrevia.Together.DesignPatterns.Core.Registry.DataConverter.ModelMetaList2Template("Project,rc:design:Namespace,rc:design:Namespace20"),
				header.GetProperty("containerMetaclasses"));
		}

		[Fact]
		public void ManagerFindsTempletsThenSourceCodePatternsByTheirUpid()
		{
			IPatternManager manager = PatternManagerAccess.Manager;

			Assert.IsType<TempletPattern>(manager.GetPattern(ClassWithSubclass));
			Assert.IsType<CodeStub>(manager.GetPattern("Create stub"));
			Assert.Null(manager.GetPattern("{00000000-0000-0000-0000-000000000000}"));
		}

		[Fact]
		public void APatternIsRefusedOnAContainerItDoesNotApplyTo()
		{
			IPatternManager manager = PatternManagerAccess.Manager;
			IPattern pattern = manager.GetPattern(ClassWithSubclass);
			Entity iface = myServices.AddEntity("rc:Interface", "IShape");

			Assert.False(manager.CanApplyPatternToNode(pattern, iface));
			Assert.Null(manager.ApplyPatternToNode(pattern, iface));
			IPatternError error = ((IEnumerable)pattern.GetProperties()[PatternProperty.OUTPUT_ERRORS]).Cast<IPatternError>().Single();
			Assert.Contains("rc:Interface", error.Message);
		}

		[Fact]
		public void LinkByPatternStartsOnlyFromElementsALinkPatternAppliesTo()
		{
			LinkByPatternAction action = new LinkByPatternAction();
			Mock<IActionContext> context = new Mock<IActionContext>();
			context.Setup(c => c.DiagramRegistrationClass).Returns("Package Diagram");

			Assert.True(action.CanAcceptSource(context.Object, myServices.AddEntity("rc:Class", "TShape")));
			Assert.False(action.CanAcceptSource(context.Object, myServices.AddEntity("rc:Interface", "IShape")));
			Assert.False(action.CanAcceptSource(context.Object, myServices.AddEntity("Pattern", "Observer")));
		}

		[Fact]
		public void SaveAsTemplateWritesATempletThePatternWizardOffers()
		{
			Entity project = myServices.AddEntity("Project", "App");
			Entity package = myServices.AddEntity("rc:Namespace", "Shapes", "delphi", project);
			Entity shape = myServices.AddEntity("rc:Class", "TShape", "delphi", package);
			Mock<ReferenceCollection> diagram = new Mock<ReferenceCollection> { DefaultValue = DefaultValue.Mock };
			diagram.Setup(d => d.getPropertyValue("$registrationClass")).Returns("Package Diagram");
			Mock<IElementEnumerator> subjects = new Mock<IElementEnumerator>();
			subjects.SetupSequence(e => e.MoveNext()).Returns(true).Returns(false);
			subjects.Setup(e => e.CurrentElement).Returns(shape);
			Mock<IActionContext> context = new Mock<IActionContext> { DefaultValue = DefaultValue.Mock };
			context.Setup(c => c.Diagram).Returns(diagram.Object);
			context.Setup(c => c.GetSubjects()).Returns(subjects.Object);
			context.Setup(c => c.SubjectCount).Returns(1);

			using (CreateTempletWizard wizard = new CreateTempletWizard(context.Object))
			{
				Assert.True(wizard.Finish("Shape Copy", "ShapeCopy.xml", false));
				Assert.Contains("@TShape", System.IO.File.ReadAllText(wizard.FileName));
			}
			IPatternShortcutItem shortcut = PatternRegistryAccess.ShortcutRegistry.Root.Items.Single(i => i.Name == "Shape Copy");
			IPattern saved = PatternManagerAccess.Manager.GetPattern(shortcut.UPID);
			Assert.IsType<TempletPattern>(saved);
			Assert.True(PatternManagerAccess.Manager.CanApplyPatternToNode(saved, package));
		}

	}
}
