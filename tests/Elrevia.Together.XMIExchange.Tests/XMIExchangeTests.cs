using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using Moq;
using Xunit;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.OpenAPI3.IDECore.Output;
using Elrevia.Together.OpenAPI3.IDECore.Progress;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Batch;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.Notify;
using Elrevia.Together.XMIExchange;
using Elrevia.Together.XMIExchange.creators;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;
using Elrevia.Together.XMIExchange.Wizards;


namespace Elrevia.Together.XMIExchange.Tests
{
	/// <summary>
	/// The IDE's services as the exchange looks them up: an output pane, the part's own strings
	/// (Strings.resx of the module), the IDE service the dialogs call.
	/// </summary>
	class Services : Elrevia.Together.OpenAPI3.ServiceProvider.ServiceProvider
	{
		readonly Dictionary<Type, object> myServices = new Dictionary<Type, object>();
		public readonly Mock<IIdeOutputPane> Pane = new Mock<IIdeOutputPane>();
		public readonly Mock<Model> ModelMock = new Mock<Model>();
		public static readonly ResourceManager Strings = new ResourceManager("Elrevia.Together.XMIExchange.Strings", typeof(XMIModule).Assembly);

		public Services()
		{
			var output = new Mock<IIdeOutput>();
			output.Setup(o => o.Add(It.IsAny<string>())).Returns(Pane.Object);
			myServices[typeof(IIdeOutput)] = output.Object;
			myServices[typeof(IIdeService)] = new Mock<IIdeService>().Object;
			var progress = new Mock<IIdeProgressIndicator>();
			progress.Setup(p => p.Start(It.IsAny<bool>(), It.IsAny<int>(), It.IsAny<string>())).Returns(new Mock<IIdeProgress>().Object);
			myServices[typeof(IIdeProgressIndicator)] = progress.Object;
			var transactions = new Mock<ModelTransactionHelper>();
			transactions.Setup(t => t.ExecuteBatchProcess(It.IsAny<ModelBatchProcessor>(), It.IsAny<object[]>())).Returns((ModelBatchProcessor b, object[] d) => b.Process(d));
			ModelMock.Setup(m => m.getTransactionHelper()).Returns(transactions.Object);
			var accessor = new Mock<IModelAccessor>();
			accessor.Setup(a => a.Instance).Returns(ModelMock.Object);
			myServices[typeof(IModelAccessor)] = accessor.Object;
			myServices[typeof(IExtensionProviderManager)] = new Extensions();
			myServices[typeof(INotificationDispatcher)] = new Elrevia.Together.Core.Notify.NotificationDispatcher();
			var provider = new Mock<IResProvider>();
			provider.Setup(p => p.GetString(It.IsAny<string>())).Returns((string key) => Strings.GetString(key));
			var resources = new Mock<IResManager>();
			resources.Setup(r => r.CallerResourceProvider()).Returns(provider.Object);
			resources.Setup(r => r.GetStringResource("MetaclassName", It.IsAny<object[]>())).Returns((string t, object[] data) => "" + data[0]);
			myServices[typeof(IResManager)] = resources.Object;
		}

		public override object GetService(Type serviceType)
		{
			object service;
			return myServices.TryGetValue(serviceType, out service) ? service : null;
		}
	}

	/// <summary>
	/// The extension manager as the core runs it: the providers a module loads are announced,
	/// handed to whoever asks for their type, then dropped.
	/// </summary>
	class Extensions : IExtensionProviderManager
	{
		readonly List<IExtensionProvider> myLoaded = new List<IExtensionProvider>();
		public void Load(params IExtensionProvider[] providers)
		{
			myLoaded.AddRange(providers);
			NotificationDispatcher.Instance.SendNotification(new NotificationEventArgs(EVENT_CATEGORY.EXTENSIONS_CONFIG, EXTENSION_PROVIDER_EVENTS.REGISTRY, null));
			myLoaded.Clear();
		}
		public void Load(IExtensionProvider provider) { Load(new[] { provider }); }
		public void Unload(string groupName) { }
		public IEnumerator GetLoadedExtensions(string type) { return myLoaded.Where(p => p.Type == type).ToList().GetEnumerator(); }
	}

	/// <summary>
	/// A model element held in memory: metaclass, name and properties, parent and children; it
	/// creates the children asked for.
	/// </summary>
	class Node
	{
		public readonly Mock<Entity> Mock = new Mock<Entity>();
		public readonly List<Node> Children = new List<Node>();
		public readonly Dictionary<string, string> Properties = new Dictionary<string, string>();
		public bool Deleted;

		public Node(string metaclass, string name, Node parent)
		{
			Properties[XMIPropertySet.NAME] = name;
			var uniqueName = new Mock<UniqueName>();
			uniqueName.Setup(u => u.getMetaclass()).Returns(metaclass);
			var metaInfo = new Mock<MetaInfo>();
			metaInfo.Setup(m => m.TheMetaclass).Returns(metaclass);
			metaInfo.Setup(m => m.TheRegistrationClass).Returns(metaclass);
			Mock.Setup(e => e.getUniqueName()).Returns(uniqueName.Object);
			Mock.Setup(e => e.getMetaInfo()).Returns(metaInfo.Object);
			Mock.Setup(e => e.getParent()).Returns(parent == null ? null : parent.Object);
			Mock.Setup(e => e.getPropertyValue(It.IsAny<string>())).Returns((string n) => Properties.ContainsKey(n) ? Properties[n] : null);
			Mock.Setup(e => e.canSetPropertyValue(It.IsAny<string>(), It.IsAny<string>())).Returns(true);
			Mock.Setup(e => e.setPropertyValue(It.IsAny<string>(), It.IsAny<string>())).Callback((string n, string v) => Properties[n] = v);
			Mock.Setup(e => e.childEntities()).Returns(() => new Enumerator(Children.Where(c => !c.Deleted).Select(c => c.Object).ToList()));
			Mock.Setup(e => e.isDeleted()).Returns(() => Deleted);
			Mock.Setup(e => e.delete()).Callback(() => Deleted = true);
			Mock.Setup(e => e.canCreateChildEntity(It.IsAny<string>(), It.IsAny<Entity>())).Returns(true);
			// templates as the model gives them: they keep the object properties set on them
			var objects = new Hashtable();
			Mock.Setup(e => e.getObjectPropertyValue(It.IsAny<string>())).Returns((string n) => objects[n]);
			Mock.Setup(e => e.setObjectPropertyValue(It.IsAny<string>(), It.IsAny<object>())).Callback((string n, object v) => objects[n] = v);
			var model = new Mock<Model>();
			model.Setup(m => m.createEntityTemplate()).Returns(() => new Node("Template", null, null).Object);
			Mock.Setup(e => e.getModel()).Returns(model.Object);
			Mock.Setup(e => e.createChildEntity(It.IsAny<string>(), It.IsAny<Entity>())).Returns((string m, Entity t) => Add(m, m + (Children.Count + 1)).Object);
			if (parent != null)
				parent.Children.Add(this);
		}

		public Entity Object { get { return Mock.Object; } }
		public string Name { get { return Properties[XMIPropertySet.NAME]; } }

		public Node Add(string metaclass, string name)
		{
			return new Node(metaclass, name, this);
		}

		class Enumerator : EntityEnumeration
		{
			readonly List<Entity> myList;
			int myNext;
			public Enumerator(List<Entity> list) { myList = list; }
			public bool hasMoreElements() { return myNext < myList.Count; }
			public Entity next() { return myList[myNext++]; }
			public object nextElement() { return next(); }
			public void Reset() { myNext = 0; }
			public int getCount() { return myList.Count; }
			public ICollection Collection { get { return myList; } }
		}
	}

	public class XMIExchangeTests : IDisposable
	{
		readonly Services myServices = new Services();
		readonly string myFolder = Path.Combine(Path.GetTempPath(), "xmi-" + Guid.NewGuid().ToString("N"));

		public XMIExchangeTests()
		{
			Directory.CreateDirectory(myFolder);
		}

		public void Dispose()
		{
			Renamer.releaseRenames();
			InterchangeUtils.setImportData(null);
			ElementsStorage.instance().clear();
			Elrevia.Together.OpenAPI3.SCI.SciHelperAccess.SciHelper = null;
			Directory.Delete(myFolder, true);
		}

		[Fact]
		public void ImportingAFileThatIsNotXmiStopsBeforeTheModelAndSaysWhy()
		{
			var project = new Node("Project", "Shapes", null);
			string file = Path.Combine(myFolder, "page.xml");
			File.WriteAllText(file, "<?xml version='1.0' encoding='UTF-8'?>\n<html>\n<body>no model</body>\n</html>\n");
			var data = new XMIImportData();
			data.setProject(project.Object);
			data.setFileName(file);
			InterchangeUtils.setImportData(data);

			new XMIImportCommand().Execute();

			myServices.Pane.Verify(p => p.OutputText(Services.Strings.GetString("xmi.import.error.xmiversion.unknown"), true));
			myServices.Pane.Verify(p => p.OutputText(It.Is<string>(s => s.StartsWith("Import from")), It.IsAny<bool>()), Times.Never());
			project.Mock.Verify(p => p.createChildEntity(It.IsAny<string>(), It.IsAny<Entity>()), Times.Never());
		}

		[Fact]
		public void AFileWithoutAnEncodingDeclarationIsImportedAsUtf8()
		{
			var project = new Node("Project", "Shapes", null);
			string file = Path.Combine(myFolder, "model.xml");
			File.WriteAllText(file, "<?xml version='1.0'?>\n<XMI xmi.version='1.2' xmlns:UML='//org.omg/UML/1.3'>\n<XMI.content>\n" +
				"<UML:Model xmi.id='S.1' name='Project'>\n<UML:Namespace.ownedElement>\n" +
				"<UML:Package xmi.id='S.2' name='Geometry'/>\n</UML:Namespace.ownedElement>\n</UML:Model>\n</XMI.content>\n</XMI>\n");
			var data = new XMIImportData();
			data.setProject(project.Object);
			data.setFileName(file);
			InterchangeUtils.setImportData(data);

			new XMIModule().OnLoad();
			new XMIImportCommand().Execute();

			// The package of the file is created in the project under its name in the file.
			Assert.Equal(new[] { "Package" }, project.Children.Select(c => c.Object.getUniqueName().getMetaclass()));
			Assert.Equal("Geometry", project.Children[0].Name);
		}

		[Fact]
		public void EachPackageIsCreatedUnderItsOwnName()
		{
			var project = new Node("Project", "Shapes", null);
			string file = Path.Combine(myFolder, "model.xml");
			File.WriteAllText(file, "<?xml version='1.0' encoding='UTF-8'?>\n<XMI xmi.version='1.2' xmlns:UML='//org.omg/UML/1.3'>\n<XMI.content>\n" +
				"<UML:Model xmi.id='S.1' name='Project'>\n<UML:Namespace.ownedElement>\n" +
				"<UML:Package xmi.id='S.2' name='Orders'/>\n<UML:Package xmi.id='S.3' name='Shapes'/>\n" +
				"</UML:Namespace.ownedElement>\n</UML:Model>\n</XMI.content>\n</XMI>\n");
			var data = new XMIImportData();
			data.setProject(project.Object);
			data.setFileName(file);
			InterchangeUtils.setImportData(data);

			new XMIModule().OnLoad();
			new XMIImportCommand().Execute();

			// A Delphi package created under the default name and renamed afterwards shared one unit
			// with the next package created under that name: each is created under its own name.
			foreach (string name in new[] { "Orders", "Shapes" })
				project.Mock.Verify(p => p.createChildEntity("Package", It.Is<Entity>(t => t != null
					&& name.Equals(((Hashtable)t.getObjectPropertyValue("ElementProperties"))[XMIPropertySet.NAME]))), Times.Once());
		}

		// A package read from the file, created and named the way the package creator does it.
		static XMIPackage ImportPackage(Node project, string name)
		{
			var package = new XMIPackage();
			package.createRwiElement(project.Object);
			package.setProperties(new Hashtable { { "xmi.id", "S.2" }, { "name", name } });
			new PackageCreator().createElement(new XMIModel(project.Object), package);
			return package;
		}

		// Answers the question the import asks about an element already in the project.
		static Timer Answer(string button, bool dontAskAgain)
		{
			var timer = new Timer { Interval = 100 };
			timer.Tick += (s, e) =>
			{
				Form dialog = Application.OpenForms.OfType<RenameDlg>().FirstOrDefault();
				if (dialog == null) return;
				timer.Stop();
				((CheckBox)dialog.Controls.Find("dontShow", true)[0]).Checked = dontAskAgain;
				((Button)dialog.Controls.Find(button, true)[0]).PerformClick();
			};
			timer.Start();
			return timer;
		}

		[Fact]
		public void AnElementAlreadyInTheProjectIsImportedUnderANewNameWhenTheUserChoosesRename()
		{
			var project = new Node("Project", "Shapes", null);
			Node existing = project.Add("Package", "Geometry");

			using (Answer("renameBtn", false))
			{
				XMIPackage imported = ImportPackage(project, "Geometry");

				Assert.NotSame(existing.Object, imported.getRwiElement());
				Assert.Equal("Geometry1", imported.getRwiElement().getPropertyValue(XMIPropertySet.NAME));
				Assert.Equal("Geometry", existing.Name);
				// References by the name in the file now lead to the renamed package.
				Assert.Equal(InterchangeUtils.getQualifiedName(imported.getRwiElement()), Renamer.getNewFqn(InterchangeUtils.getQualifiedName(existing.Object)));
			}
		}

		[Fact]
		public void AnElementAlreadyInTheProjectStandsForTheImportedOneWhenTheUserChoosesReplaceAndTheAnswerIsKept()
		{
			var project = new Node("Project", "Shapes", null);
			Node existing = project.Add("Package", "Geometry");
			Node other = project.Add("Package", "Drawing");

			using (Answer("replaceBtn", true))
			{
				XMIPackage first = ImportPackage(project, "Geometry");
				Assert.Same(existing.Object, first.getRwiElement());
			}
			// Asked once: the second clash takes the kept answer without a dialog.
			XMIPackage second = ImportPackage(project, "Drawing");
			Assert.Same(other.Object, second.getRwiElement());
			Assert.Equal(new[] { "Geometry", "Drawing" }, project.Children.Where(c => !c.Deleted).Select(c => c.Name));
		}

		[Fact]
		public void AnElementThatCannotBePlacedInItsPartitionStaysWhereItWas()
		{
			var diagram = new Node("Activity Diagram", "Billing", null);
			Node lane = diagram.Add("Swimlane", "Accounts");
			Node pay = diagram.Add("Activity", "Pay");
			pay.Mock.Setup(e => e.properties()).Returns(new Mock<PropertyEnumeration>().Object);
			lane.Mock.Setup(e => e.canCreateChildEntity("Activity", It.IsAny<Entity>())).Returns(false);
			ElementsStorage.instance().addRwi("S.5", pay.Object);
			var partition = new XMIPartition();
			partition.setRwiElement(lane.Object);
			partition.setReference("S.5");

			partition.assignChildren();

			// not copied into the partition, and so not taken from the diagram
			Assert.Empty(lane.Children);
			Assert.False(pay.Deleted);
		}

		[Fact]
		public void AnAssociationFromAnImportedFieldIsTheLinkItsClassListsOnceRefreshed()
		{
			var project = new Node("Project", "Shop", null);
			Node basket = project.Add("Class", "TBasket");
			Node item = project.Add("Class", "TItem");
			Node first = basket.Add("Attribute", "FFirst");
			Mock.Get(first.Object.getUniqueName()).Setup(u => u.getID()).Returns(16);
			foreach (var imported in new[] { Tuple.Create("S.10", basket), Tuple.Create("S.13", item), Tuple.Create("S.24", first) })
				ElementsStorage.instance().addRwi(imported.Item1, imported.Item2.Object);
			// In a source project a class-typed field is an association link of its class; the class
			// lists it when the model refreshes the class (the field was typed during the import).
			var link = new Node("Association Link", "FFirst", null);
			link.Mock.As<Link>().Setup(l => l.Source).Returns(first.Object);
			myServices.ModelMock.Setup(m => m.updateEntity(basket.Object)).Callback(() => basket.Children.Add(link));
			var association = new XMIAssociation();
			association.setAttributeID("S.24");
			foreach (string end in new[] { "S.10", "S.13" })
			{
				var associationEnd = new XMIAssociationEnd(association);
				associationEnd.setAllowReference(true);
				associationEnd.setReference(end);
				association.setAssociationEnd(associationEnd);
			}

			Assert.Same(link.Object, association.createRwiElement());
			// no second link, which in a Delphi class writes a second field
			basket.Mock.Verify(c => c.createChildEntity(It.IsAny<string>(), It.IsAny<Entity>()), Times.Never());
		}

		[Fact]
		public void AnAssociationNavigableOnlyAtItsFirstEndGivesThatEndsRoleToItsSupplier()
		{
			var project = new Node("Project", "Shop", null);
			Node order = project.Add("Class", "TOrder");
			Node customer = project.Add("Class", "TCustomer");
			ElementsStorage.instance().addRwi("S.10", order.Object);
			ElementsStorage.instance().addRwi("S.13", customer.Object);
			var association = new XMIAssociation();
			new XMIAssociationEnd(association).setProperties(new Hashtable { { "participant", "S.10" }, { "name", "orders" }, { "isNavigable", "true" } });
			new XMIAssociationEnd(association).setProperties(new Hashtable { { "participant", "S.13" }, { "name", "buyer" }, { "isNavigable", "false" } });

			association.createRwiElement();

			// the link goes from the customer to the navigable end's order, each role at its own class
			Node link = customer.Children.Single();
			Assert.Equal("buyer", link.Properties[XMIPropertySet.CLIENT_ROLE]);
			Assert.Equal("orders", link.Properties[XMIPropertySet.SUPPLIER_ROLE]);
		}

		[Fact]
		public void AnImportedDelphiPropertyIsTheOnePastedIntoItsClassAndTakesItsVisibility()
		{
			var project = new Node("Project", "Shop", null);
			project.Properties[XMIPropertySet.LANGUAGE] = "delphi";
			var data = new XMIImportData();
			data.setProject(project.Object);
			InterchangeUtils.setImportData(data);
			Node owner = project.Add("Class", "TItem");
			owner.Properties[XMIPropertySet.LANGUAGE] = "delphi";
			// the class's unit pastes the property with its accessors; the model node of the pasted member
			var sciClass = new Mock<Elrevia.SCI.SciClass> { DefaultValue = DefaultValue.Mock };
			var member = new Mock<Elrevia.SCI.SciMember>();
			var helper = new Mock<Elrevia.SCI.SciDelphiHelper>();
			Mock.Get(sciClass.Object.Project).Setup(p => p.GetLanguageHelper()).Returns(helper.Object);
			helper.Setup(h => h.PasteNewMember(Elrevia.SCI.SciElementKind.SEK_PROPERTY, sciClass.Object, It.IsAny<Hashtable>())).Returns(member.Object);
			Node pasted = new Node("Property", "Name", owner);
			var sci = new Mock<Elrevia.Together.OpenAPI3.SCI.SciHelper>();
			sci.Setup(h => h.FindSciElement(owner.Object)).Returns(sciClass.Object);
			sci.Setup(h => h.FindModelNode(member.Object)).Returns(pasted.Object);
			Elrevia.Together.OpenAPI3.SCI.SciHelperAccess.SciHelper = sci.Object;
			var ownerElement = new XMIClass();
			ownerElement.setRwiElement(owner.Object);
			var property = new XMIAttribute();
			property.setProperties(new Hashtable { { "xmi.id", "S.17" }, { "name", "Name" }, { "visibility", "public" },
				{ "AttributeIsProperty", "true" }, { "getterReference", "FName" }, { "setterReference", "FName" } });

			new AttributesCreatorSC().createElement(ownerElement, property);

			Assert.Same(pasted.Object, property.getRwiElement());
			Assert.Equal("public", pasted.Properties[XMIPropertySet.VISIBILTY]);
		}
	}
}
