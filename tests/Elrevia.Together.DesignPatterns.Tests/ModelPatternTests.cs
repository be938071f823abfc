using System;
using System.Collections;
using System.IO;
using System.Linq;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.ModelBasics.Tests;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.DesignPatterns;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.DesignPatterns.InternalAPI.Registry;
using Elrevia.Together.DesignPatterns.UI.Templet;
using Elrevia.Together.OpenAPI3.Actions;
using Moq;
using Xunit;

namespace Elrevia.Together.DesignPatterns.Tests
{
	// 048's model host on a UML 2.0 design project with the UML 2.0 diagrams and the design patterns module
	// loaded (its metadata lets the model hold pattern objects), serving what the
	// pattern code asks for as TestServices does (its strings, the pattern folders, the pattern manager; the
	// source policy 037 serves, which a design project does not use).
	public class PatternModelHost : ModelHost, IDisposable
	{
		private static readonly TestServices ourServices = TestServices.Instance;

		public PatternModelHost() : base("Elrevia.Together.UMLDiagrams20", "Elrevia.Together.DesignPatterns")
		{
		}

		public override object GetService(Type serviceType)
		{
			if (serviceType == typeof(IResManager) || serviceType == typeof(IPluginConfig) || serviceType == typeof(IPatternManager)
				|| serviceType == typeof(Elrevia.Together.InternalAPI.SciService.SciPolicyService))
				return ourServices.GetService(serviceType);
			return base.GetService(serviceType);
		}

		public new void Dispose()
		{
			ourServices.Install();
			base.Dispose();
		}
	}

	// A pattern applied in a real model: its participants are created as the model's performers create
	// elements, and written to the project's design files.
	[Collection("Pattern model")]
	public class ModelPatternTests
	{
		private const string ClassWithSubclass = "{8E3B6C1A-4F2D-4B7E-9C1A-2D5F7E9A0B11}";
		private readonly PatternModelHost myHost;

		public ModelPatternTests(PatternModelHost host)
		{
			myHost = host;
		}

		private static Entity Project()
		{
			return ModelAccess.getInstance().childEntities().next();
		}

		private static Entity Child(Entity parent, string registrationClass, string name)
		{
			EntityEnumeration children = parent.childEntities();
			while (children.hasMoreElements())
			{
				Entity child = children.next();
				if (child.getPropertyValue("$registrationClass") == registrationClass && (name == null || child.getPropertyValue("$name") == name))
					return child;
			}
			return null;
		}

		private static Entity Template(string name)
		{
			Entity template = ModelAccess.getInstance().createEntityTemplate();
			Hashtable properties = new Hashtable();
			properties["$name"] = name;
			template.setObjectPropertyValue("ElementProperties", properties);
			return template;
		}

		[Fact]
		public void APatternAppliedOnAClassDiagramCreatesItsClassesAndLink()
		{
			IPatternManager manager = PatternManagerAccess.Manager;
			IPattern pattern = manager.GetPattern(ClassWithSubclass);
			// the project root, the container the pattern wizard takes for a class diagram of the root
			Entity package = Project();
			Hashtable properties = pattern.GetProperties();

			Element created = manager.ApplyPatternToNode(pattern, package);
			Assert.True(created != null, string.Join("; ", ((IEnumerable)properties[PatternProperty.OUTPUT_ERRORS]).Cast<IPatternError>().Select(e => e.Message)));

			Entity baseClass = Child(package, "rc:design:Class20", "Base");
			Entity derived = Child(package, "rc:design:Class20", "Derived");
			Assert.NotNull(baseClass);
			Assert.NotNull(derived);
			Link link = (Link)Child(derived, "Generalization20", null);
			Assert.Same(baseClass, link.Destination);

			// saved, the project's design file holds both classes
			IDSElement design = DesignModelAccess.Model.FindById(package.getUniqueName().getID());
			DesignModelAccess.Model.SaveStorage((IDSStorage)design);
			string saved = string.Join("\n", Directory.GetFiles(myHost.Folder, "*", SearchOption.AllDirectories).Select(File.ReadAllText));
			Assert.Contains("Base", saved);
			Assert.Contains("Derived", saved);
		}

		[Fact]
		public void ATemplateSavedFromAClassIsAppliedAgain()
		{
			Entity order = Project().createChildEntity("rc:design:Class20", Template("Order"));
			Mock<ReferenceCollection> diagram = new Mock<ReferenceCollection> { DefaultValue = DefaultValue.Mock };
			diagram.Setup(d => d.getPropertyValue("$registrationClass")).Returns("rc:Design Package Diagram 20");
			Mock<IElementEnumerator> subjects = new Mock<IElementEnumerator>();
			subjects.SetupSequence(e => e.MoveNext()).Returns(true).Returns(false);
			subjects.Setup(e => e.CurrentElement).Returns(order);
			Mock<IActionContext> context = new Mock<IActionContext> { DefaultValue = DefaultValue.Mock };
			context.Setup(c => c.Diagram).Returns(diagram.Object);
			context.Setup(c => c.GetSubjects()).Returns(subjects.Object);
			context.Setup(c => c.SubjectCount).Returns(1);
			using (CreateTempletWizard wizard = new CreateTempletWizard(context.Object))
			{
				// the class's name parameter given another value in the wizard's grid
				System.Data.DataTable grid = (System.Data.DataTable)wizard.Controls.OfType<System.Windows.Forms.DataGridView>().Single().DataSource;
				grid.Rows[0][TemplateUIParameterTable.DEFAULT_VALUE] = "Invoice";
				grid.Rows[0][TemplateUIParameterTable.DISPLAY_NAME] = "Invoice class";
				Assert.True(wizard.Finish("Order Copy", "OrderCopy.xml", false));
			}
			IPatternShortcutItem shortcut = PatternRegistryAccess.ShortcutRegistry.Root.Items.Single(i => i.Name == "Order Copy");
			IPattern pattern = PatternManagerAccess.Manager.GetPattern(shortcut.UPID);

			Element created = PatternManagerAccess.Manager.ApplyPatternToNode(pattern, Project());
			Assert.True(created != null, string.Join("; ", ((IEnumerable)pattern.GetProperties()[PatternProperty.OUTPUT_ERRORS]).Cast<IPatternError>().Select(e => e.Message)));
			Entity invoice = Child(Project(), "rc:design:Class20", "Invoice");
			Assert.NotNull(invoice);
			Assert.Same(invoice, created);
		}
	}
}
