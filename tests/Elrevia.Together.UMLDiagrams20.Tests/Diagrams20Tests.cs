using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Elrevia.Together.Actions;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Link;
using Elrevia.Together.ModelBasics.Tests;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.InternalAPI.Util.Persistence;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider;
using Elrevia.Together.OpenAPI3.Resources;
using Moq;
using Xunit;

namespace Elrevia.Together.UMLDiagrams20.Tests
{
	// 048's model host on a UML 2.0 design project, with the UML 1.x diagrams (the notes, the shared
	// performers) and this part loaded as the plugin manager loads them; their actions in the registry.
	public class Diagrams20Host : ActionModelHost
	{
		static Diagrams20Host()
		{
			// The core sets the licence manager; this one allows nothing.
			Elrevia.Together.InternalAPI.License.LicenseManagerAccess.LicenseManager = new Mock<Elrevia.Together.InternalAPI.License.ILicenseManager>().Object;
		}

		public Diagrams20Host() : base("Elrevia.Together.UMLDiagrams1x", "Elrevia.Together.UMLDiagrams20")
		{
			RegisterActions();
			foreach (IExtensionProvider provider in Loaded)
				if (provider is IActionExtensionProvider)
					foreach (IActionInfo info in ((IActionExtensionProvider)provider).ActionInfos)
						try { Actions.AddActionInfo(info); } catch (ArgumentNullException) { } // skipped, as 034's ActionManager does
		}

		// the parts' texts read as their keys (026's in-place parser builds its patterns from them)
		readonly IResManager myResources = Keys();
		// the core's property manager (a link's stereotype label asks it for its editor's converter)
		readonly IPropertyManager myProperties = new Mock<IPropertyManager> { DefaultValue = DefaultValue.Mock }.Object;

		static IResManager Keys()
		{
			Mock<IResProvider> keys = new Mock<IResProvider>();
			keys.Setup(r => r.GetString(It.IsAny<string>())).Returns<string>(k => k);
			Mock<IResManager> resources = new Mock<IResManager> { DefaultValue = DefaultValue.Mock };
			resources.Setup(r => r.CallerResourceProvider()).Returns(keys.Object);
			resources.Setup(r => r.CoreResourceProvider()).Returns(keys.Object);
			return resources.Object;
		}

		public override object GetService(Type serviceType)
		{
			if (serviceType == typeof(IPropertyManager))
				return myProperties;
			return serviceType == typeof(IResManager) ? myResources : base.GetService(serviceType);
		}
	}

	// The UML 2.0 diagrams in a design project, as a user makes them: each kind created through the
	// action the new-diagram dialog offers, its main element and one link created in the model
	// (their metadata and performers decide what may be created and linked), saved and read back.
	public partial class Diagrams20Tests : IClassFixture<Diagrams20Host>
	{
		readonly Model myModel = ModelAccess.getInstance();
		readonly Diagrams20Host myHost;
		Entity myDiagram;

		public Diagrams20Tests(Diagrams20Host host)
		{
			myHost = host;
		}

		Entity Project()
		{
			return myModel.childEntities().next();
		}

		Entity Template(string name)
		{
			Entity template = myModel.createEntityTemplate();
			Hashtable properties = new Hashtable();
			properties["$name"] = name;
			template.setObjectPropertyValue("ElementProperties", properties);
			return template;
		}

		Entity Create(Entity parent, string regClass, string name)
		{
			Entity created = parent.createChildEntity(regClass, Template(name));
			Assert.NotNull(created);
			Assert.Equal(regClass, created.getPropertyValue("$registrationClass"));
			return created;
		}

		bool CanLink(Entity source, string regClass, Entity destination)
		{
			return source.canCreateChildEntity(regClass, TemplateHelper.CreateTemplateForLink(source, destination));
		}

		Entity Link(Entity source, string regClass, Entity destination)
		{
			Assert.True(CanLink(source, regClass, destination), regClass + " refused");
			Entity link = source.createChildEntity(regClass, TemplateHelper.CreateTemplateForLink(source, destination));
			Assert.Equal(regClass, link.getPropertyValue("$registrationClass"));
			Assert.Same(destination, ((Link)link).Destination);
			return link;
		}

		// The new-diagram dialog's action for the kind, applied to the project with the name the
		// dialog gives; the diagram's file is written in the project's model folder.
		string CreateDiagram(string actionId, string regClass, string name, string extension)
		{
			ActionContext offered = new ActionContext();
			offered.SetParameter("$usearea", ActionUseArea.InNewDiagramDialog);
			offered.SetParameter("$subject", Project());
			Assert.Contains(actionId, myHost.Actions.GetActions(offered, false).ConvertAll(a => a.Id));

			ActionContext context = new ActionContext();
			context.SetParameter("$subject", Project());
			context.SetParameter("$template", Template(name));
			BaseCreateDiagramAction action = (BaseCreateDiagramAction)myHost.Actions.GetAction(actionId);
			Assert.True(action.Apply(context));
			Assert.Equal(regClass, ((PropertyMap)action.CreatedEntity).getPropertyValue("$registrationClass"));
			myDiagram = (Entity)action.CreatedEntity;
			string file = System.IO.Path.Combine(myHost.Folder, name + ".txv" + extension);
			Assert.True(System.IO.File.Exists(file));
			return file;
		}

		// The element as the diagram's New menu makes it: the diagram's create action puts it in the
		// project and shows it on the diagram.
		Entity CreateOnDiagram(string actionId, string regClass, string name)
		{
			ActionContext context = new ActionContext();
			context.SetParameter("$subject", myDiagram);
			context.SetParameter("$diagram", myDiagram);
			context.SetParameter("$template", Template(name));
			BaseCreateNodeAction action = (BaseCreateNodeAction)myHost.Actions.GetAction(actionId);
			Assert.True(action.Apply(context));
			Assert.NotNull(action.CreatedReference);
			Assert.Equal(regClass, ((PropertyMap)action.CreatedEntity).getPropertyValue("$registrationClass"));
			return (Entity)action.CreatedEntity;
		}

		static IDSElement Design(Element element)
		{
			return DesignModelAccess.Model.FindById(element.getUniqueName().getID());
		}

		static IDSElement Find(IDSElement parent, string uid)
		{
			foreach (IDSElement child in parent.GetChildElements())
			{
				if (child.Uid == uid)
					return child;
				IDSElement nested = Find(child, uid);
				if (nested != null)
					return nested;
			}
			return null;
		}

		// Saves the project and reads it back with a fresh design model, as on reopening: the
		// diagram's file gives a diagram of its metaclass, the elements come back with their
		// metaclasses and the link with its ends. The host's design model is put back afterwards.
		void SaveAndLoad(string diagramFile, string diagramMetaclass, Entity link, params Entity[] elements)
		{
			DesignModelAccess.Model.SaveStorage((IDSStorage)Design(Project()));
			Assert.Contains(Design(elements[0]).Uid, System.IO.File.ReadAllText(diagramFile));
			Dictionary<string, string> metaclasses = new Dictionary<string, string>();
			foreach (Entity element in elements)
				metaclasses[Design(element).Uid] = element.getUniqueName().getMetaclass();
			string linkUid = Design(link).Uid;
			string sourceUid = Design((Entity)((Link)link).Source).Uid;
			string destinationUid = Design((Entity)((Link)link).Destination).Uid;
			string projectUin = Project().getUniqueName().getUin();

			IDSModel live = DesignModelAccess.Model;
			DSModelInitializer.Init();
			try
			{
				// the project's package as the fresh model opens it
				IDSPackage read = DesignModelAccess.Model.FindByUid(projectUin) as IDSPackage
					?? DesignModelAccess.Model.CreatePackage(null, "P", UniqueNameUtil.buildProjectPUIN("P", false), "P", false);
				string diagramUin = DesignModelAccess.Model.GetDiagramUin(diagramFile);
				Assert.NotNull(diagramUin);
				DesignModelAccess.Model.LoadDiagramBranch(diagramUin, false);
				Assert.Equal(diagramMetaclass, DesignModelAccess.Model.FindByUid(DSUtils.UinHelper.getUid(diagramUin)).getProperty("$metaclass"));
				foreach (KeyValuePair<string, string> element in metaclasses)
				{
					IDSElement readElement = Find(read, element.Key);
					Assert.NotNull(readElement);
					Assert.Equal(element.Value, readElement.getProperty("$metaclass"));
				}
				IDSDiagramElement readLink = (IDSDiagramElement)Find(read, linkUid);
				Assert.Equal(link.getUniqueName().getMetaclass(), readLink.getProperty("$metaclass"));
				Assert.EndsWith(sourceUid, Find(read, sourceUid).Uid);
				Assert.Contains(destinationUid, readLink.getDestination());
			}
			finally
			{
				DesignModels.Set(live);
			}
		}
	}

	// Puts a design model back as the global one (the host's, after a test read its files with a fresh one).
	class DesignModels : DesignModelAccess
	{
		public static void Set(IDSModel model)
		{
			setInstance(model);
		}
	}

	public partial class Diagrams20Tests
	{

		[Fact]
		public void AClassDiagramWithClassesAndADependencyIsSavedAndLoaded()
		{
			string file = CreateDiagram("$create_class_diagram_20", "rc:Design Class Diagram 20", "Classes", "ClassDiagram20");
			Entity order = CreateOnDiagram("$create_class_20", "rc:design:Class20", "Order");
			Entity customer = Create(Project(), "rc:design:Class20", "Customer");
			SaveAndLoad(file, "ClassDiagram20", Link(order, "Dependency20", customer), order, customer);
		}

		// Delete of a class on its diagram: the model only marks the links ending at it deleted (018
		// TransactionHelper.DoEntityDeleted); their design elements, kept in the other class's node, and the
		// generalization's extends entry there go too, so the package file keeps no link to it and names it no more.
		// So does an interface with the implementation ending at it (Implementation20 has no type of 026's PostDelete performers).
		[Fact]
		public void AClassDeletedTakesTheLinksEndingAtItOutOfThePackageFile()
		{
			CreateDiagram("$create_class_diagram_20", "rc:Design Class Diagram 20", "Bases", "ClassDiagram20");
			Entity basis = CreateOnDiagram("$create_class_20", "rc:design:Class20", "Basis");
			Entity shape = CreateOnDiagram("$create_interface_20", "rc:design:Interface20", "Shape");
			Entity derived = CreateOnDiagram("$create_class_20", "rc:design:Class20", "Derived");
			foreach (string link in new[] { "Generalization20", "KernelAssociation20", "Dependency20" })
				Link(derived, link, basis);
			Link(derived, "Implementation20", shape);
			// selected on the diagram, the Object Inspector shows each one's qualified name
			Assert.Equal("Basis", basis.getPropertyValue("$qualified_name"));
			Assert.Equal("Shape", shape.getPropertyValue("$qualified_name"));

			basis.delete();
			shape.delete();
			DesignModelAccess.Model.SaveStorage((IDSStorage)Design(Project()));

			System.Xml.XmlDocument package = new System.Xml.XmlDocument();
			package.Load(System.IO.Path.Combine(myHost.Folder, "default.txaPackage"));
			System.Xml.XmlNode node = package.SelectSingleNode("//node[property[@name='$name' and @value='Derived']]");
			Assert.Null(node.SelectSingleNode("link"));
			Assert.DoesNotContain("Basis", package.OuterXml);
			Assert.DoesNotContain("Shape", package.OuterXml);
		}

		// Redo of a class delete puts the package file back as the delete left it: the design model drops the class and the
		// links ending at it, and the model merges these deletes (018 ModelTransaction.mergeSavingChanges) in the order of their
		// uins; where it deletes a class before its generalization, the link's destination is gone. Each class goes with all its
		// links (eight classes, so that some class comes before its generalization but once in 256 runs).
		[Fact]
		public void AClassDeleteMergedFromTheDesignModelDeletesTheClassWithAllItsLinks()
		{
			CreateDiagram("$create_class_diagram_20", "rc:Design Class Diagram 20", "Tops", "ClassDiagram20");
			List<Entity> elements = new List<Entity>();
			for (int i = 0; i < 8; i++)
			{
				Entity top = CreateOnDiagram("$create_class_20", "rc:design:Class20", "Top" + i);
				Entity sub = CreateOnDiagram("$create_class_20", "rc:design:Class20", "Sub" + i);
				elements.AddRange(new[] { Link(sub, "Generalization20", top), Link(sub, "Dependency20", top), top });
			}

			myModel.getTransactionHelper().ExecuteBatchProcess(data => { elements.ForEach(e => Design(e).Delete()); return null; });
			Assert.All(elements, e => Assert.True(e.isDeleted()));
		}

		// Delete from the Model View, no diagram open: the link ending at it from a class of another package and its shortcut
		// on that package's diagram go too, though the model has read neither (018 TransactionHelper.DoEntityDeleted and
		// DeltaHelper.FindReferencesOnAllDiagrams find only the links and diagrams it has read); so do they where its package is deleted.
		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void AClassDeletedTakesTheLinksAndReferencesToItThatTheModelHasNotReadOutOfTheFiles(bool itsPackage)
		{
			// two packages as read at the start, told before the delete: a class in one; in the other a class with a link
			// to it, kept in that class's node, and a diagram showing it
			IDSPackage package1 = DesignModelAccess.Model.CreatePackage((IDSPackage)Design(Project()), itsPackage ? "package3" : "package1", null, null, false);
			IDSDiagramElement ta = package1.CreateNode("Class20", package1);
			ta.setProperty("$name", "TA");
			IDSPackage package2 = DesignModelAccess.Model.CreatePackage((IDSPackage)Design(Project()), itsPackage ? "package4" : "package2", null, null, false);
			IDSDiagramElement tb = package2.CreateNode("Class20", package2);
			IDSDiagramElement dependency = package2.CreateLink("Dependency20", tb);
			dependency.setSource(tb.Uid);
			dependency.setDestination(ta.Uid);
			IDSDiagramElement generalization = package2.CreateLink("Generalization20", tb);
			generalization.setSource(tb.Uid);
			generalization.setDestination(ta.Uid);
			generalization.setProperty("@mod__cachedBaseName", package1.getProperty("$name") + ".TA");
			tb.addProperty("@mod__extends", package1.getProperty("$name") + ".TA");
			IDSDiagram diagram = DesignModelAccess.Model.CreateDiagram(package2, null, "default", "ClassDiagram20");
			diagram.CreateReference(diagram, null, ta.Uid, "node");
			DesignModelAccess.Model.FireChangeEvent();
			DesignModelAccess.Model.SaveStorage(diagram);

			Entity package = (Entity)myModel.findElement(package1.Uid);
			(itsPackage ? package : package.childEntities().next()).delete();
			DesignModelAccess.Model.SaveStorage(package2);
			DesignModelAccess.Model.SaveStorage(diagram);

			Assert.DoesNotContain(dependency.Uid, System.IO.File.ReadAllText(System.IO.Path.Combine(package2.Path, "default.txaPackage")));
			Assert.DoesNotContain(".TA", System.IO.File.ReadAllText(System.IO.Path.Combine(package2.Path, "default.txaPackage")));
			Assert.DoesNotContain(ta.Uid, System.IO.File.ReadAllText(diagram.GetDataFile()));
		}

		[Fact]
		public void AClassOperationIsReadAsAnOperationAndAConstructorAsAConstructor()
		{
			Entity order = Create(Project(), "rc:design:Class20", "Order");
			Entity total = Create(order, "rc:design:Operation20", "Total");
			Assert.Equal("Total", total.getPropertyValue("$name"));
			// its parameters, as the in-place editor and the Parameters row set them
			total.setPropertyValue("$Params", "values:int");
			Assert.Equal("values:int", total.getPropertyValue("$Params"));
			Assert.Equal("Create", Create(order, "rc:design:Constructor20", "Create").getPropertyValue("$name"));
		}

		// The object inspector's row of an element: the rows the modules list for its registration class, each made
		// by the factory of its id.
		IProperty Row(Entity element, string regClass, string displayName)
		{
			List<IPropertyInfo> rows = new List<IPropertyInfo>();
			Dictionary<string, IPropertyFactory> factories = new Dictionary<string, IPropertyFactory>();
			foreach (IPropertyExtensionProvider provider in myHost.Loaded.OfType<IPropertyExtensionProvider>())
			{
				rows.AddRange(provider.PropertyInfos.Where(i => i.GetMetaclasses().Contains(regClass)));
				foreach (IPropertyFactory factory in provider.PropertyFactories)
					factories[factory.Id] = factory;
			}
			return rows.Select(i => factories[i.Id].CreateProperty(element)).Single(p => p != null && p.DisplayName == displayName);
		}

		// The object inspector's Type row of a UML 2.0 attribute sets the type the model gives, as Generate
		// Documentation and Transform to Source read it.
		[Fact]
		public void AnAttributesTypeRowSetsTheTypeTheModelGives()
		{
			Entity lines = Create(Create(Project(), "rc:design:Class20", "Order"), "rc:design:Attribute20", "lines");
			// what the inspector's set command does with the value typed
			lines.setPropertyValue(Row(lines, "rc:design:Attribute20", "Property.Type.DisplayName").PropertyName, "int[]");
			Assert.Equal("int[]", lines.getPropertyValue("$typeName"));
		}

		// A UML 2.0 package has its Name row, which renames it (its registration class is 037's, which this host lacks).
		[Fact]
		public void APackagesNameRowRenamesIt()
		{
			Entity package = Project().createChildEntity("rc:design:Namespace20", Template("Shapes"));
			package.setPropertyValue(Row(package, "rc:design:Namespace20", "Property.Common.Name.DisplayName").PropertyName, "Figures");
			Assert.Equal("Figures", package.getPropertyValue("$name"));
		}

		// The rules the create and link performers check.
		[Fact]
		public void ATransitionNeitherEndsAtAnInitialStateNorLeavesAFinalState()
		{
			Entity region = Create(Create(Project(), "StateMachine", "Lamp"), "Region20", "main");
			Entity initial = Create(region, "rc:pseudostate:initial", "start");
			Entity on = Create(region, "State20", "On");
			Entity final = Create(region, "FinalState20", "end");

			Assert.True(CanLink(initial, "TransitionLink20", on));
			Assert.False(CanLink(on, "TransitionLink20", initial));
			Assert.True(CanLink(on, "TransitionLink20", final));
			Assert.False(CanLink(final, "TransitionLink20", on));
			Assert.True(CanLink(on, "TransitionLink20", on));
		}

		[Fact]
		public void ARegionTakesOneInitialStateAndOneHistoryOfEachKind()
		{
			Entity region = Create(Create(Project(), "StateMachine", "Fan"), "Region20", "main");
			Create(region, "rc:pseudostate:initial", "start");
			Create(region, "rc:pseudostate:deephistory", "deep");
			Create(region, "rc:pseudostate:shallowhistory", "shallow");

			Assert.False(region.canCreateChildEntity("rc:pseudostate:initial", Template("again")));
			Assert.False(region.canCreateChildEntity("rc:pseudostate:deephistory", Template("again")));
			Assert.False(region.canCreateChildEntity("rc:pseudostate:shallowhistory", Template("again")));
			Assert.True(region.canCreateChildEntity("State20", Template("Running")));
		}

		[Fact]
		public void LinksTheirKindDoesNotAllowAreRefused()
		{
			Entity activity = Create(Project(), "Activity20", "Pay");
			Entity start = Create(activity, "InitialNode20", "start");
			Entity charge = Create(activity, "Action20", "Charge");
			Assert.False(CanLink(charge, "ControlFlow20", start));
			Assert.False(CanLink(Create(activity, "ActivityFinalNode20", "done"), "ControlFlow20", charge));

			Entity clerk = Create(Project(), "Actor20", "Cashier");
			Entity refund = Create(Project(), "UseCase20", "Refund");
			Assert.False(CanLink(clerk, "Include20", refund));
			Assert.True(CanLink(refund, "Include20", Create(Project(), "UseCase20", "Check receipt")));

			Entity node = Create(Project(), "Node20", "Printer");
			Assert.False(CanLink(node, "TransitionLink20", Create(Project(), "Node20", "Spooler")));
		}

		// A UML 1.x association (026's link) made a composition (Link Type > Composition) on a class or deployment
		// diagram: the one viewmap the modules register for it there draws the filled rhomb.
		[Fact]
		public void AUml1xCompositionIsDrawnWithAFilledRhomb()
		{
			List<IViewmap> viewmaps = new List<IViewmap>();
			foreach (IExtensionProvider provider in myHost.Loaded)
				if (provider is DiagramExtensionProvider)
					foreach (IRegistryItemDescriptor item in ((DiagramExtensionProvider)provider).Viewmaps)
						if ("rc:design:AssociationLink".Equals(item.getDescriptor(0)) && (item.getDescriptors(1).Length == 0 || Array.IndexOf(item.getDescriptors(1), "Deployment Diagram") >= 0))
							viewmaps.Add((IViewmap)item.RegistryItem);
			Mock<Entity> link = new Mock<Entity>();
			link.Setup(l => l.getPropertyValue("@link")).Returns("aggregationByValue");
			Mock<Reference> reference = new Mock<Reference> { DefaultValue = DefaultValue.Mock };
			reference.Setup(r => r.getEntity()).Returns(link.Object);
			Mock<IDiagramElement> end = new Mock<IDiagramElement> { DefaultValue = DefaultValue.Mock };
			end.Setup(e => e.Connectable).Returns(true);
			Mock<IDiagramElement> parent = new Mock<IDiagramElement> { DefaultValue = DefaultValue.Mock };
			parent.Setup(p => p.Diagram.Style).Returns(StyleFactory.Instance.createInnerNodeStyle());
			parent.Setup(p => p.Diagram.getDiagramElement(It.IsAny<int>())).Returns(end.Object);

			LinkShape shape = (LinkShape)Assert.Single(viewmaps).createDiagramElement(reference.Object, parent.Object, "Top");
			((IDiagramElement)shape).updateView();

			Assert.Equal(LinkShapeStyle.POINTER_FILLEDRHOMB, shape.LinkStyle.AutomaticStartDecoration.Id);
		}

		// A UML 2.0 interface is drawn as a circle without its own name (026 InterfaceShape): its name is the label under it,
		// the property reference that DiagramProvider's $name satellite viewmap draws.
		[Fact]
		public void AnInterfaceOnItsDiagramHasItsNameUnderItsCircle()
		{
			CreateDiagram("$create_class_diagram_20", "rc:Design Class Diagram 20", "Outlines", "ClassDiagram20");
			CreateOnDiagram("$create_interface_20", "rc:design:Interface20", "IOutline");
			Reference circle = ((BaseCreateNodeAction)myHost.Actions.GetAction("$create_interface_20")).CreatedReference;
			ReferenceEnumeration labels = circle.propertyReferences();
			Assert.True(labels.hasMoreElements());
			Assert.Equal("$name", labels.next().getPropertyValue("referenced_property"));
		}

		// A state machine created from the diagram's toolbox gets its first region, where its states go.
		[Fact]
		public void AStateMachineCreatedOnTheDiagramGetsItsRegion()
		{
			CreateDiagram("$create_statechart_diagram_20", "StateDiagram20", "Heater states", "StateDiagram20");
			ActionContext context = new ActionContext();
			context.SetParameter("$subject", Project());
			context.SetParameter("$template", Template("Heater"));
			BaseCreateNodeAction action = (BaseCreateNodeAction)myHost.Actions.GetAction("$create_state_machine_20_in_package");
			Assert.True(action.Apply(context));
			Entity machine = action.CreatedEntity;
			Assert.Equal("StateMachine", machine.getPropertyValue("$registrationClass"));
			EntityEnumeration children = machine.childEntities();
			Assert.True(children.hasMoreElements());
			Assert.Equal("Region20", children.next().getPropertyValue("$registrationClass"));
		}
	}
}
