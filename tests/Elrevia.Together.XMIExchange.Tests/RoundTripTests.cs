using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Resources;
using Elrevia.Together.ModelBasics.Tests;
using Elrevia.Together.OpenAPI3.IDECore.Output;
using Elrevia.Together.OpenAPI3.IDECore.Progress;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.XMIExchange.util;
using Elrevia.Together.XMIExchange.Wizards;
using Moq;
using Xunit;

namespace Elrevia.Together.XMIExchange.Tests
{
	// 048's model host on a UML 1.5 design project with the UML 1.x class diagram's elements (026), and this part
	// loaded as the plugin manager loads it; the output pane and the part's strings as the IDE gives them.
	public class XMIHost : ModelHost
	{
		public readonly Mock<IIdeOutputPane> Pane = new Mock<IIdeOutputPane>();
		readonly Dictionary<Type, object> myServices = new Dictionary<Type, object>();

		static XMIHost()
		{
			// The core sets the licence manager; this one allows nothing.
			Elrevia.Together.InternalAPI.License.LicenseManagerAccess.LicenseManager = new Mock<Elrevia.Together.InternalAPI.License.ILicenseManager>().Object;
		}

		public XMIHost() : base("Elrevia.Together.DiagramClass", "Elrevia.Together.UMLDiagrams1x")
		{
			Mock<IIdeOutput> output = new Mock<IIdeOutput>();
			output.Setup(o => o.Add(It.IsAny<string>())).Returns(Pane.Object);
			myServices[typeof(IIdeOutput)] = output.Object;
			Mock<IIdeProgressIndicator> progress = new Mock<IIdeProgressIndicator>();
			progress.Setup(p => p.Start(It.IsAny<bool>(), It.IsAny<int>(), It.IsAny<string>())).Returns(new Mock<IIdeProgress>().Object);
			myServices[typeof(IIdeProgressIndicator)] = progress.Object;
			// this part's strings; other parts' texts read as their keys
			Mock<IResProvider> provider = new Mock<IResProvider>();
			provider.Setup(p => p.GetString(It.IsAny<string>())).Returns((string key) => Services.Strings.GetString(key) ?? key);
			Mock<IResManager> resources = new Mock<IResManager> { DefaultValue = DefaultValue.Mock };
			resources.Setup(r => r.CallerResourceProvider()).Returns(provider.Object);
			resources.Setup(r => r.CoreResourceProvider()).Returns(new Mock<IResProvider>().Object);
			resources.Setup(r => r.GetStringResource("MetaclassName", It.IsAny<object[]>())).Returns((string t, object[] data) => "" + data[0]);
			myServices[typeof(IResManager)] = resources.Object;
			// the exchange's providers are read when the extension manager announces its registry
			myServices[typeof(IExtensionProviderManager)] = new Extensions();
			new XMIModule().OnLoad();
		}

		protected override UMLVersion Version { get { return UMLVersion.UML15; } }

		public override object GetService(Type serviceType)
		{
			object service;
			return myServices.TryGetValue(serviceType, out service) ? service : base.GetService(serviceType);
		}
	}

	// A project's classes and links exported to XMI through the export command and read back by the
	// import command into the project emptied of them.
	public class RoundTripTests : IDisposable
	{
		readonly XMIHost myHost = new XMIHost();
		readonly Model myModel = ModelAccess.getInstance();

		public void Dispose()
		{
			Renamer.releaseRenames();
			InterchangeUtils.setImportData(null);
			InterchangeUtils.setExportData(null);
			myHost.Dispose();
		}

		Entity Project()
		{
			return myModel.childEntities().next();
		}

		Entity Create(Entity parent, string regClass, string name)
		{
			Entity created = parent.createChildEntity(regClass, myModel.createEntityTemplate());
			created.setPropertyValue("$name", name);
			return created;
		}

		static Entity Link(Entity source, string regClass, Entity destination)
		{
			return source.createChildEntity(regClass, TemplateHelper.CreateTemplateForLink(source, destination));
		}

		static List<Entity> Children(Entity parent)
		{
			List<Entity> children = new List<Entity>();
			EntityEnumeration e = parent.childEntities();
			while (e.hasMoreElements())
				children.Add(e.next());
			return children;
		}

		static Entity Named(Entity parent, string name)
		{
			return Children(parent).SingleOrDefault(c => c.getPropertyValue("$name") == name);
		}

		static Link LinkTo(Entity source, string metaclass, Entity destination)
		{
			return Children(source).SingleOrDefault(l => l.getUniqueName().getMetaclass() == metaclass && l is Link && ((Link)l).Destination == destination) as Link;
		}

		// Adds the elements to the project's class diagram.
		void Draw(Entity project, params Entity[] elements)
		{
			ReferenceCollection diagram = project.childReferenceCollections().next();
			foreach (Entity e in elements)
				diagram.addReference(e, myModel.createReferenceTemplate());
		}

		// Writes the project to file through the export command.
		static void Export(Entity project, string file, bool tcc = false)
		{
			XMIExportData export = new XMIExportData();
			export.setProject(project);
			export.setFileName(file);
			// the TogetherControlCenter flavour without the extensions, where an element names its
			// stereotype in a stereotype attribute
			if (tcc)
				export.setSpecific(false, false, true);
			InterchangeUtils.setExportData(export);
			new XMIExportCommand().Execute();
		}

		// Reads file into the project through the import command.
		static void Import(Entity project, string file)
		{
			XMIImportData import = new XMIImportData();
			import.setProject(project);
			import.setFileName(file);
			InterchangeUtils.setImportData(import);
			new XMIImportCommand().Execute();
		}

		[Fact]
		public void ClassesWithAnAssociationAndAGeneralizationComeBackFromTheirExport()
		{
			Entity project = Project();
			Entity order = Create(project, "rc:design:Class", "Order");
			Entity customer = Create(project, "rc:design:Class", "Customer");
			Entity special = Create(project, "rc:design:Class", "SpecialOrder");
			Link(order, "rc:design:AssociationLink", customer);
			Link(special, "rc:design:GeneralizationLink", order);
			// the classes drawn on the project's class diagram, as the ones created there
			Draw(project, order, customer, special);
			string file = Path.Combine(myHost.Folder, "model.xml");

			Export(project, file);
			InterchangeUtils.setExportData(null);

			string text = File.ReadAllText(file);
			foreach (string name in new[] { "Order", "Customer", "SpecialOrder" })
				Assert.Contains("<UML:Class xmi.id = 'S.", text.Substring(text.IndexOf("name = '" + name + "'") - 40));
			Assert.Contains("<UML:Association ", text);
			Assert.Contains("<UML:Generalization ", text);

			// the project emptied, the file read back into it
			foreach (Entity c in new[] { order, customer, special })
				c.delete();
			Assert.Empty(Children(project));
			Import(project, file);

			Entity newOrder = Named(project, "Order");
			Entity newCustomer = Named(project, "Customer");
			Entity newSpecial = Named(project, "SpecialOrder");
			Assert.All(new[] { newOrder, newCustomer, newSpecial }, c => Assert.Equal("Class", c.getUniqueName().getMetaclass()));
			Assert.NotNull(LinkTo(newOrder, "Association Link", newCustomer));
			Assert.NotNull(LinkTo(newSpecial, "Generalization Link", newOrder));
		}

		[Fact]
		public void AnObjectFlowsStereotypeIsWrittenInsideItsFlowTag()
		{
			Entity project = Project();
			ReferenceCollection diagram = project.createChildReferenceCollection("Activity Diagram", null);
			Entity pay = Create(project, "Activity", "Pay");
			Entity invoice = Create(project, "Object", "Invoice");
			Entity flow = Link(pay, "Object Flow", invoice);
			flow.setPropertyValue(XMIPropertySet.STEREOTYPE, "data");
			foreach (Entity e in new[] { pay, invoice, flow })
				diagram.addReference(e, myModel.createReferenceTemplate());
			string file = Path.Combine(myHost.Folder, "flow.xml");

			Export(project, file, true);
			diagram.delete();

			System.Xml.XmlDocument document = new System.Xml.XmlDocument();
			document.Load(file);
			System.Xml.XmlElement written = (System.Xml.XmlElement)document.SelectSingleNode("//*[local-name() = 'Flow']");
			System.Xml.XmlElement stereotype = (System.Xml.XmlElement)document.SelectSingleNode("//*[local-name() = 'Stereotype'][@name = 'data']");
			Assert.Equal(stereotype.GetAttribute("xmi.id"), written.GetAttribute("stereotype"));
		}

		[Fact]
		public void AnObjectsStereotypeIsWrittenInsideItsClassifierRoleTag()
		{
			Entity project = Project();
			Entity invoice = Create(project, "Object", "Invoice");
			invoice.setPropertyValue(XMIPropertySet.STEREOTYPE, "entity");
			Draw(project, invoice);
			string file = Path.Combine(myHost.Folder, "role.xml");

			Export(project, file, true);
			invoice.delete();

			System.Xml.XmlDocument document = new System.Xml.XmlDocument();
			document.Load(file);
			System.Xml.XmlElement written = (System.Xml.XmlElement)document.SelectSingleNode("//*[local-name() = 'ClassifierRole']");
			System.Xml.XmlElement stereotype = (System.Xml.XmlElement)document.SelectSingleNode("//*[local-name() = 'Stereotype'][@name = 'entity']");
			Assert.Equal(stereotype.GetAttribute("xmi.id"), written.GetAttribute("stereotype"));
		}

		[Fact]
		public void ANoteWhoseTextIsACdataSectionIsImportedWithThatText()
		{
			Entity project = Project();
			string file = Path.Combine(myHost.Folder, "note.xml");
			File.WriteAllText(file, "<?xml version='1.0' encoding='UTF-8'?>\n<XMI xmi.version='1.2' xmlns:UML='//org.omg/UML/1.3'>\n<XMI.content>\n" +
				"<UML:Model xmi.id='S.1' name='Project'>\n<UML:Namespace.ownedElement>\n" +
				"<UML:Comment xmi.id='XX.0'>\n<UML:ModelElement.name><![CDATA[Total <= limit]]></UML:ModelElement.name>\n</UML:Comment>\n" +
				"</UML:Namespace.ownedElement>\n</UML:Model>\n</XMI.content>\n</XMI>\n");
			Import(project, file);

			Entity note = Children(project).Single(c => c.getUniqueName().getMetaclass() == "Note");
			string text = note.getPropertyValue(XMIPropertySet.NOTE_TEXT);
			note.delete();
			Assert.Equal("Total <= limit", text);
		}

		[Fact]
		public void ANotesLinksAreWrittenWithTheIdsOfTheElementsTheyLinkTo()
		{
			Entity project = Project();
			Entity invoice = Create(project, "rc:design:Class", "Invoice");
			Entity note = Create(project, "Note", "Remark");
			Entity other = Create(project, "Note", "Other");
			Link(note, "Note Link", other);
			Link(note, "Note Link", invoice);
			Draw(project, invoice, note, other);
			string file = Path.Combine(myHost.Folder, "model.xml");

			Export(project, file);
			foreach (Entity e in new[] { invoice, note, other })
				e.delete();

			string text = File.ReadAllText(file);
			var ids = System.Text.RegularExpressions.Regex.Matches(text, "xmi.id = '([^']*)'").Cast<System.Text.RegularExpressions.Match>().Select(m => m.Groups[1].Value).ToList();
			string annotated = text.Substring(text.IndexOf("<UML:Comment.annotatedElement"));
			annotated = annotated.Substring(0, annotated.IndexOf("</UML:Comment.annotatedElement>"));
			var refs = System.Text.RegularExpressions.Regex.Matches(annotated, "xmi.idref = '([^']*)'").Cast<System.Text.RegularExpressions.Match>().Select(m => m.Groups[1].Value).ToList();
			Assert.Equal(2, refs.Count);
			Assert.All(refs, r => Assert.Contains(r, ids));
		}
	}
}
