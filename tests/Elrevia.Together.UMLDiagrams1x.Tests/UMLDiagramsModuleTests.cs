using System;
using System.Collections.Generic;
using System.Drawing;
using Elrevia.Together.Actions;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.ServiceProvider;
using Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.Shapes;
using Moq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Elrevia.Together.UMLDiagrams1x.Tests
{
	// The core's part: a service provider with an extension manager that keeps what is loaded; each
	// diagram module is created from its [assembly: TogetherPlugin] line and preloaded and loaded.
	public class UMLDiagramsModuleTests : ServiceProvider
	{
		readonly List<IExtensionProvider> myLoaded = new List<IExtensionProvider>();
		readonly Dictionary<Type, object> myServices = new Dictionary<Type, object>();

		public UMLDiagramsModuleTests()
		{
			Mock<IExtensionProviderManager> manager = new Mock<IExtensionProviderManager>();
			manager.Setup(m => m.Load(It.IsAny<IExtensionProvider>())).Callback<IExtensionProvider>(p => myLoaded.Add(p));
			manager.Setup(m => m.Load(It.IsAny<IExtensionProvider[]>())).Callback<IExtensionProvider[]>(ps => myLoaded.AddRange(ps));
			myServices[typeof(IExtensionProviderManager)] = manager.Object;
			Mock<IResProvider> resources = new Mock<IResProvider>();
			resources.Setup(r => r.GetBitmap(It.IsAny<string>())).Returns(() => new Bitmap(8, 8));
			Mock<IResManager> resManager = new Mock<IResManager>();
			resManager.Setup(m => m.CoreResourceProvider()).Returns(resources.Object);
			resManager.Setup(m => m.CallerResourceProvider()).Returns(resources.Object);
			resManager.Setup(m => m.AssemblyResourceProvider(It.IsAny<System.Reflection.Assembly>())).Returns(resources.Object);
			myServices[typeof(IResManager)] = resManager.Object;
			// The core sets the licence manager; this one allows no diagram.
			Elrevia.Together.InternalAPI.License.LicenseManagerAccess.LicenseManager = new Mock<Elrevia.Together.InternalAPI.License.ILicenseManager>().Object;
		}

		public override object GetService(Type serviceType)
		{
			object service;
			return myServices.TryGetValue(serviceType, out service) ? service : null;
		}

		[Fact]
		public void ModulesRegisterTheClassViewmap()
		{
			object[] attributes = typeof(DependencyCache).Assembly.GetCustomAttributes(typeof(TogetherPluginAttribute), false);
			foreach (TogetherPluginAttribute attribute in attributes)
			{
				TogetherPlugin module = (TogetherPlugin)Activator.CreateInstance(attribute.Plugin, true);
				module.OnPreload();
				module.OnLoad();
			}

			object classViewmap = null;
			foreach (IExtensionProvider provider in myLoaded)
				if (provider is DiagramExtensionProvider)
					foreach (IRegistryItemDescriptor item in ((DiagramExtensionProvider)provider).Viewmaps)
						if (Array.IndexOf(item.getDescriptors(0), "rc:design:Class") >= 0)
							classViewmap = item.RegistryItem;
			Assert.Equal("ClassViewmap", classViewmap.GetType().Name);
		}

		[Fact]
		public void LinksOfTheUseCaseComponentAndDeploymentDiagramsHaveTheirViewmaps()
		{
			foreach (TogetherPluginAttribute attribute in typeof(DependencyCache).Assembly.GetCustomAttributes(typeof(TogetherPluginAttribute), false))
			{
				TogetherPlugin module = (TogetherPlugin)Activator.CreateInstance(attribute.Plugin, true);
				module.OnPreload();
				module.OnLoad();
			}

			// the link's registration class and the diagram it is drawn on, as 006's registry looks them up
			Func<string, string, string> viewmap = (link, diagram) =>
			{
				foreach (IExtensionProvider provider in myLoaded)
					if (provider is DiagramExtensionProvider)
						foreach (IRegistryItemDescriptor item in ((DiagramExtensionProvider)provider).Viewmaps)
							if (link.Equals(item.getDescriptor(0)) && Array.IndexOf(item.getDescriptors(1), diagram) >= 0)
								return item.RegistryItem.GetType().Name;
				return null;
			};
			Assert.Equal("CommunicatesLinkViewmap", viewmap("rc:design:AssociationLink", "Use Case Diagram"));
			Assert.Equal("SupportsLinkViewmap", viewmap("rc:design:DependencyLink", "Component Diagram"));
			Assert.Equal("SupportsLinkViewmap", viewmap("rc:design:DependencyLink", "Deployment Diagram"));
		}

		[Fact]
		public void AComponentDiagramsDependencyIsDashedWithAnArrowAndASupportsLinkIsASolidLine()
		{
			foreach (string stereotype in new string[] { null, "supports" })
			{
				Mock<Entity> link = new Mock<Entity>();
				link.Setup(l => l.getPropertyValue("@stereotype")).Returns(stereotype);
				Mock<Reference> reference = new Mock<Reference>();
				reference.Setup(r => r.getEntity()).Returns(link.Object);
				Mock<Elrevia.Together.Diagram.Basics.Diagram.IDiagramElement> parent = new Mock<Elrevia.Together.Diagram.Basics.Diagram.IDiagramElement> { DefaultValue = DefaultValue.Mock };
				parent.Setup(p => p.Diagram.Style).Returns(Elrevia.Together.DrawingSurface.Shapes.StyleFactory.Instance.createInnerNodeStyle());
				// as 026's viewmap draws a design dependency link on component and deployment diagrams
				Elrevia.Together.UMLDiagrams1x.DiagramComponent.Shapes.SupportsLinkShape shape = new Elrevia.Together.UMLDiagrams1x.DiagramComponent.Shapes.SupportsLinkShape(reference.Object, parent.Object, Mock.Of<Elrevia.Together.Diagram.Basics.Diagram.IDiagramElement>(), Mock.Of<Elrevia.Together.Diagram.Basics.Diagram.IDiagramElement>());

				shape.updateView();

				Assert.Equal(stereotype == null ? System.Drawing.Drawing2D.DashStyle.Custom : System.Drawing.Drawing2D.DashStyle.Solid, shape.Style.LineStyle);
				Assert.Equal(stereotype == null, shape.LinkStyle.AutomaticEndDecoration != null);
			}
		}

		// An object shape whose stereotype is set as its update sets it, and its ring figure (the
		// private field of ObjectShape).
		private class StereotypedObjectShape : Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes.ObjectShape
		{
			public StereotypedObjectShape(Reference reference, Elrevia.Together.Diagram.Basics.Diagram.IDiagramElement parent) : base(reference, parent) { }
			public void SetStereotype(string stereotype) { setStereotypeLabelText(stereotype); }
			public Elrevia.Together.DrawingSurface.IShape Ring { get { return (Elrevia.Together.DrawingSurface.IShape)typeof(Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes.ObjectShape).GetField("myObjectFigure", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(this); } }
		}

		[Fact]
		public void AnObjectWithTheActorStereotypeShowsItsRingAndAnotherStereotypeHidesIt()
		{
			myServices[typeof(Elrevia.Together.OpenAPI3.Inspector.IPropertyManager)] = Mock.Of<Elrevia.Together.OpenAPI3.Inspector.IPropertyManager>(m => m.GetEditor(It.IsAny<string>()) == Mock.Of<Elrevia.Together.OpenAPI3.Inspector.IPropertyEditor>());
			Mock<Elrevia.Together.Diagram.Basics.Diagram.IDiagramElement> parent = new Mock<Elrevia.Together.Diagram.Basics.Diagram.IDiagramElement> { DefaultValue = DefaultValue.Mock };
			parent.Setup(p => p.Diagram.Style).Returns(Elrevia.Together.DrawingSurface.Shapes.StyleFactory.Instance.createInnerNodeStyle());
			parent.Setup(p => p.Diagram.getOption(It.IsAny<string>())).Returns("False");
			StereotypedObjectShape shape = new StereotypedObjectShape(new Mock<Reference> { DefaultValue = DefaultValue.Mock }.Object, parent.Object);

			shape.SetStereotype("actor");
			Assert.True(shape.Ring.Visible);
			shape.SetStereotype("database");
			Assert.False(shape.Ring.Visible);
		}

		// The modules of 005, 009 and this part, loaded; their actions in the action registry (034).
		private ActionRegistry RegisterActions()
		{
			foreach (Type part in new Type[] {typeof(DependencyCache), typeof(Elrevia.Together.Diagram.Basics.DiagramBasicsModule), typeof(Elrevia.Together.DiagramExtensions.DiagramModule)})
				foreach (TogetherPluginAttribute attribute in part.Assembly.GetCustomAttributes(typeof(TogetherPluginAttribute), false))
				{
					TogetherPlugin module = (TogetherPlugin)Activator.CreateInstance(attribute.Plugin, true);
					module.OnPreload();
					module.OnLoad();
				}
			ActionRegistry registry = new ActionRegistry();
			myServices[typeof(IActionRegistry)] = registry;
			foreach (IExtensionProvider provider in myLoaded)
				if (provider is IActionExtensionProvider)
					foreach (IAction action in ((IActionExtensionProvider)provider).Actions)
						registry.AddAction(action);
			foreach (IExtensionProvider provider in myLoaded)
				if (provider is IActionExtensionProvider)
					foreach (IActionInfo info in ((IActionExtensionProvider)provider).ActionInfos)
						try { registry.AddActionInfo(info); } catch (ArgumentNullException) { } // skipped, as 034's ActionManager does
			return registry;
		}

		// The actions collected for an area; for a diagram's context menu, on the diagram itself.
		private static List<string> Offered(ActionRegistry registry, ActionUseArea area, string diagram)
		{
			ActionContext context = new ActionContext();
			context.SetParameter("$usearea", area);
			if (diagram != null)
			{
				context.SetParameter("$diagramRegistrationClass", diagram);
				context.SetParameter("$subject", Mock.Of<ReferenceCollection>(d => d.getPropertyValue("$registrationClass") == diagram));
			}
			return registry.GetActions(context, false).ConvertAll(a => a.Id);
		}

		[Fact]
		public void TheNewDiagramDialogAndTheDiagramsMenuAreOfferedTheirActions()
		{
			ActionRegistry registry = RegisterActions();

			List<string> dialog = Offered(registry, ActionUseArea.InNewDiagramDialog, null);
			foreach (string id in new string[] {"$create_design_class_diagram", "$create_activity_diagram", "$create_statechart_diagram", "$create_component_diagram", "$create_deployment_diagram"})
				Assert.Contains(id, dialog);
			// the context menu of a component diagram, as 006's DiagramContextMenu asks for it
			List<string> menu = Offered(registry, ActionUseArea.None | ActionUseArea.PopupMenu, "Component Diagram");
			foreach (string id in new string[] {"$do_full_layout", "$save_as_image", "$print", "$shortcuts", "$create_component"})
				Assert.Contains(id, menu);
			Assert.Contains("$create_activity", Offered(registry, ActionUseArea.None | ActionUseArea.PopupMenu, "Activity Diagram"));
		}

		[Fact]
		public void DependencyCacheRemoveForgetsOnlyTheGivenDependant()
		{
			DependencyCache.Instance.Put(901, 902);
			DependencyCache.Instance.Put(901, 902);
			DependencyCache.Instance.Put(901, 903);
			DependencyCache.Instance.Remove(901, 902);

			IIdEnumerator dependants = DependencyCache.Instance.Get(901);
			Assert.True(dependants.MoveNext());
			Assert.Equal(903, dependants.CurrentId);
			Assert.False(dependants.MoveNext());

			DependencyCache.Instance.Remove(901, 903);
			Assert.False(DependencyCache.Instance.Get(901).MoveNext());
		}
	}
}
