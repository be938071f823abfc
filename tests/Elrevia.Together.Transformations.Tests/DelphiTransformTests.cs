using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Elrevia.SCI.Impl;
using Elrevia.Studio.Delphi.STAPI;
using Elrevia.Together.ModelBasics.Tests;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.IDECore.Output;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Notify;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.ServiceProvider;
using Elrevia.Together.Transformations.Actions;
using Moq;
using VFS;
using Xunit;

namespace Elrevia.Together.Transformations.Tests
{
	// 048's model host with a Delphi project "App" in the group beside the design project "P", as the IDE has them:
	// each with its model folder (the model lists every project of the group through its design package there), the
	// Delphi one read by the code model as the program's SCI gate adds it; the class diagram (008), the UML 1.x design
	// elements (026), the Delphi language (016), the code model's helper (037) and the transformations (025) loaded.
	public class DelphiHost : ModelHost
	{
		public readonly Dictionary<string, Mock<PlatformFile>> Files = new Dictionary<string, Mock<PlatformFile>>();
		readonly IIdeOutput myOutput = Output();
		readonly IResManager myResources = Resources();
		// the source policy (037) and the formatter (038), from their [assembly: TogetherService] lines
		readonly Dictionary<Type, object> myServices = Services("Elrevia.Together.ModelPerformers", "Branetec.Modeling.Formatter");

		static Dictionary<Type, object> Services(params string[] parts)
		{
			Dictionary<Type, object> services = new Dictionary<Type, object>();
			foreach (string part in parts)
				foreach (TogetherServiceAttribute service in Assembly.Load(part).GetCustomAttributes(typeof(TogetherServiceAttribute), false))
					foreach (Type t in service.Interfaces)
						services[t] = Activator.CreateInstance(service.Description.ImplementerType);
			return services;
		}

		// what the transformation prints goes where the mocked tests read it
		static IIdeOutput Output()
		{
			Mock<IIdeOutputPane> pane = new Mock<IIdeOutputPane>();
			pane.Setup(p => p.OutputText(It.IsAny<string>(), It.IsAny<bool>())).Callback<string, bool>((t, a) => TestModel.Output.Add(t));
			pane.Setup(p => p.Clear()).Callback(() => TestModel.Output.Clear());
			Mock<IIdeOutput> output = new Mock<IIdeOutput>();
			output.Setup(o => o.Add(It.IsAny<string>())).Returns(pane.Object);
			return output.Object;
		}

		// the parts' texts read as their keys
		static IResManager Resources()
		{
			Mock<IResProvider> resources = new Mock<IResProvider>();
			resources.Setup(r => r.GetString(It.IsAny<string>())).Returns<string>(k => k);
			Mock<IResManager> resManager = new Mock<IResManager> { DefaultValue = DefaultValue.Mock };
			resManager.Setup(m => m.CallerResourceProvider()).Returns(resources.Object);
			resManager.Setup(m => m.CoreResourceProvider()).Returns(resources.Object);
			return resManager.Object;
		}

		static DelphiHost()
		{
			// The core sets the licence manager; this one allows nothing.
			Elrevia.Together.InternalAPI.License.LicenseManagerAccess.LicenseManager = new Mock<Elrevia.Together.InternalAPI.License.ILicenseManager>().Object;
		}

		public DelphiHost() : base("Elrevia.Together.DiagramClass", "Elrevia.Together.UMLDiagrams1x", "Elrevia.Together.UMLDiagrams20", "Elrevia.Together.LanguageSupport.Delphi", "Elrevia.Together.Transformations")
		{
			new Elrevia.Together.ModelPerformers.scihelper.SciHelperImpl();
		}

		protected override UMLVersion Version { get { return UMLVersion.UML15; } }

		public override object GetService(Type serviceType)
		{
			if (serviceType == typeof(IIdeOutput))
				return myOutput;
			if (serviceType == typeof(IResManager))
				return myResources;
			object service;
			if (myServices.TryGetValue(serviceType, out service))
				return service;
			return base.GetService(serviceType);
		}

		Mock<PlatformFile> File(PlatformProject project, string name, string text)
		{
			Mock<PlatformFile> file = new Mock<PlatformFile>();
			file.SetupProperty(f => f.Text, text);
			file.Setup(f => f.FullName).Returns(name);
			file.Setup(f => f.Name).Returns(Path.GetFileName(name));
			file.Setup(f => f.IsSource).Returns(true);
			file.Setup(f => f.Project).Returns(project);
			Files[name] = file;
			return file;
		}

		// the Delphi project's folder, beside the design project's model folder (a folder in it is one of its packages)
		public string AppFolder { get { return Folder + "App"; } }

		protected override IIdeProject[] MoreProjects()
		{
			SciModelImpl.Init();
			Elrevia.SCI.Impl.Delphi.Delphi.Init();
			string folder = AppFolder;
			Mock<IIdeProject> project = new Mock<IIdeProject>();
			project.Setup(p => p.Name).Returns("App");
			project.Setup(p => p.Folder).Returns(folder);
			project.Setup(p => p.ModelSupportPath).Returns(Path.Combine(folder, "ModelSupport_App"));
			Mock<PlatformProject> pp = project.As<PlatformProject>();
			pp.Setup(p => p.Files).Returns(() => Files.Values.Select(f => f.Object).ToArray());
			pp.Setup(p => p.AllFileNames).Returns(() => Files.Keys.ToArray());
			pp.Setup(p => p.Defines).Returns(new string[0]);
			pp.Setup(p => p.DefaultNamespace).Returns("");
			pp.Setup(p => p.Language).Returns("delphi");
			pp.Setup(p => p.Name).Returns("App");
			pp.Setup(p => p.Folder).Returns(folder);
			pp.Setup(p => p.References).Returns(new List<PlatformReference>());
			// as the program's project does when the IDE has no refactoring engine: a rename is accepted
			pp.Setup(p => p.NotifyRename(It.IsAny<string>(), It.IsAny<string>(), It.IsAny<string>(), It.IsAny<string>(), It.IsAny<string>(),
				It.IsAny<string>(), It.IsAny<string>(), It.IsAny<string>(), It.IsAny<string>())).Returns(true);
			pp.Setup(p => p.GetService(typeof(IProjectParseManager))).Returns(new ProjectParseManager());
			// a new unit gets the language's extension, as the IDE's project does
			pp.Setup(p => p.CreateFile(It.IsAny<string>())).Returns((string n) => File(pp.Object, n + ".pas", "").Object);
			File(pp.Object, Path.Combine(folder, "Main.pas"), "unit Main;\r\n\r\ninterface\r\n\r\nimplementation\r\n\r\nend.\r\n");
			SciModelImpl.Instance.AddProject(pp.Object);
			return new[] { project.Object };
		}
	}

	public class DelphiTransformTests : IDisposable
	{
		readonly DelphiHost myHost = new DelphiHost();

		public void Dispose()
		{
			// the group closes, as the core tells the model: the design model's cache, which outlives the host, forgets P's elements
			myHost.Send(EVENT_CATEGORY.MODEL, MODEL_EVENTS.BEFORE_CLOSE);
			myHost.Dispose();
			if (Directory.Exists(myHost.AppFolder))
				Directory.Delete(myHost.AppFolder, true);
		}

		// the user picks "Transform to Source" on the class in the model view
		static void Transform(Element subject)
		{
			IAction action = new TransformationsActionExtensionProvider("Module.Transformations").Actions.Cast<IAction>().Single();
			Mock<IActionContext> context = new Mock<IActionContext>();
			context.Setup(c => c.UseArea).Returns(ActionUseArea.InModelViewContextMenu);
			context.Setup(c => c.GetSubjects()).Returns(() => new TestModel.Subjects(new List<Element> { subject }));
			Assert.True(action.CanApply(context.Object) && action.Apply(context.Object));
			action.PostApply(context.Object);
		}

		[Fact]
		public void DesignClassAtTheProjectRootIsWrittenIntoAUnitWithItsFieldMethodAndAncestor()
		{
			Model model = ModelAccess.getInstance();
			Entity design = model.childEntities().next();
			// the ancestor bears the name of the class the Delphi factory builds each new inheritance in (Class1), so the
			// inheritance names it by its unit (P.Class1) until it is pasted into P
			Entity baseClass = design.createChildEntity("rc:design:Class", model.createEntityTemplate());
			baseClass.setPropertyValue("$name", "Class1");
			Entity shape = design.createChildEntity("rc:design:Class", model.createEntityTemplate());
			shape.setPropertyValue("$name", "TShape");
			Entity size = shape.createChildEntity("rc:design:Attribute", model.createEntityTemplate());
			size.setPropertyValue("$name", "Name");
			size.setPropertyValue("$typeName", "Integer");
			Entity draw = shape.createChildEntity("rc:design:Operation", model.createEntityTemplate());
			draw.setPropertyValue("$name", "Draw");
			draw.setPropertyValue("$ReturnTypeName", "Boolean");
			shape.createChildEntity("rc:design:GeneralizationLink", TemplateHelper.CreateTemplateForLink(shape, baseClass));
			// an association class of the UML 1.5 class diagram's New menu beside them
			Assert.NotNull(((Element)design.createChildEntity("rc:design:AssociationClass", model.createEntityTemplate())).getMetaInfo());

			Transform(shape);

			// the design project "P" is the unit the root class goes to, in the Delphi project's folder
			string unit = myHost.Files[Path.Combine(myHost.AppFolder, "P.pas")].Object.Text;
			Assert.StartsWith("unit P;", unit);
			Assert.Contains("TShape = class(Class1)", unit);
			Assert.Contains("Name: Integer;", unit);
			Assert.Contains("function Draw: Boolean;", unit);
		}

		static Entity Child(EntityEnumeration children, string name)
		{
			while (children.hasMoreElements())
			{
				Entity child = children.next();
				if (child.getPropertyValue("$name") == name)
					return child;
			}
			return null;
		}

		// Transform to Source on the design project: empty, it makes no unit and no package in the Delphi project
		[Fact]
		public void AnEmptyDesignProjectIsWrittenAsNothing()
		{
			Model model = ModelAccess.getInstance();
			Entity design = model.childEntities().next();
			Entity app = Child(model.childEntities(), "App");

			Transform(design);

			Assert.Null(Child(app.childEntities(), "P"));
			Assert.False(myHost.Files.ContainsKey(Path.Combine(myHost.AppFolder, "P.pas")));
		}

		[Fact]
		public void AnAttributeIsWrittenWithItsNameAndType()
		{
			Model model = ModelAccess.getInstance();
			Entity order = model.childEntities().next().createChildEntity("rc:design:Class", model.createEntityTemplate());
			order.setPropertyValue("$name", "TOrder");
			Entity lines = order.createChildEntity("rc:design:Attribute", model.createEntityTemplate());
			lines.setPropertyValue("$name", "lines0");
			lines.setPropertyValue("$typeName", "String");

			Transform(order);

			Assert.Contains("    lines0: String;", myHost.Files[Path.Combine(myHost.AppFolder, "P.pas")].Object.Text);
			Assert.DoesNotContain("Transformations.Info_CantCreateEntity", TestModel.Output);
		}

		[Fact]
		public void AConstructorIsFoundByItsUniqueNameAsAnOperation()
		{
			// as Generate Sequence Diagram finds the node of a called constructor whose class the model view has not listed
			myHost.Files[Path.Combine(myHost.AppFolder, "Main.pas")].Object.Text = "unit Main;\r\n\r\ninterface\r\n\r\ntype\r\n  TStock = class\r\n" +
				"  public\r\n    constructor Create;\r\n  end;\r\n\r\nimplementation\r\n\r\nconstructor TStock.Create;\r\nbegin\r\nend;\r\n\r\nend.\r\n";
			Elrevia.SCI.SciProject app = ((Elrevia.SCI.SciModel)SciModelImpl.Instance).Projects().Cast<Elrevia.SCI.SciProject>().Single(p => p.Name == "App");
			Elrevia.SCI.SciElement create = app.FindClass("Main.TStock").Members.Cast<Elrevia.SCI.SciElement>().Single(m => m.Name == "Create");

			Element node = ModelAccess.getInstance().findElement(Elrevia.Together.OpenAPI3.SCI.SciHelperAccess.SciHelper.getUin(create));

			Assert.Equal("Operation", node.getUniqueName().getMetaclass());
		}
	}
}
