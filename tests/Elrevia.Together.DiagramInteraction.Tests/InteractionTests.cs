using System;
using System.Collections;
using System.Collections.Generic;
using Elrevia.Together.ModelBasics.Tests;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.SDA;
using Elrevia.Together.Actions;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider;
using Moq;
using Xunit;

namespace Elrevia.Together.DiagramInteraction.Tests
{
	// 048's model host with this part's module loaded as the plugin manager loads it.
	public class InteractionHost : ModelHost
	{
		// the extension providers the modules load, kept as the core's extension manager keeps them
		public readonly List<IExtensionProvider> Loaded = new List<IExtensionProvider>();
		public readonly ActionRegistry Actions = new ActionRegistry();
		IExtensionProviderManager myManager;
		IActionContextCreator myContextCreator;

		public InteractionHost() : base("Elrevia.Together.DiagramInteraction")
		{
			// what the plugin manager does after loading: the module hands the design signature helper over
			new DiagramModule().OnPostload();
			foreach (IExtensionProvider provider in Loaded)
				if (provider is IActionExtensionProvider)
					foreach (IAction action in ((IActionExtensionProvider)provider).Actions)
						Actions.AddAction(action);
		}

		public override object GetService(Type serviceType)
		{
			if (serviceType == typeof(IActionRegistry))
				return Actions;
			// the core's context creator (034), as its [assembly: TogetherService] line registers it
			if (serviceType == typeof(IActionContextCreator))
				return myContextCreator ?? (myContextCreator = (IActionContextCreator)Activator.CreateInstance(typeof(ActionRegistry).Assembly.GetType("Elrevia.Together.Actions.Context.ActionContextCreator"), true));
			if (serviceType == typeof(IExtensionProviderManager))
			{
				if (myManager == null)
				{
					IExtensionProviderManager manager = (IExtensionProviderManager)base.GetService(serviceType);
					Mock<IExtensionProviderManager> recording = new Mock<IExtensionProviderManager>();
					recording.Setup(m => m.Load(It.IsAny<IExtensionProvider>())).Callback<IExtensionProvider>(p => { Loaded.Add(p); manager.Load(p); });
					recording.Setup(m => m.Load(It.IsAny<IExtensionProvider[]>())).Callback<IExtensionProvider[]>(ps => { Loaded.AddRange(ps); manager.Load(ps); });
					recording.Setup(m => m.GetLoadedExtensions(It.IsAny<string>())).Returns<string>(t => manager.GetLoadedExtensions(t));
					myManager = recording.Object;
				}
				return myManager;
			}
			return base.GetService(serviceType);
		}
	}

	public class InteractionTests : IClassFixture<InteractionHost>
	{
		readonly Model myModel = ModelAccess.getInstance();
		readonly InteractionHost myHost;

		public InteractionTests(InteractionHost host)
		{
			myHost = host;
		}

		Entity Project()
		{
			EntityEnumeration e = myModel.childEntities();
			return e.next();
		}

		Entity Package(string name)
		{
			Entity template = myModel.createEntityTemplate();
			Hashtable properties = new Hashtable();
			properties["$name"] = name;
			template.setObjectPropertyValue("ElementProperties", properties);
			return Project().createChildEntity("Package", template);
		}

		// Like 026's kinds, the sequence and collaboration diagrams are offered by the new-diagram
		// dialog (and the model view's menu) once the module is loaded.
		[Fact]
		public void TheNewDiagramDialogOffersTheSequenceAndCollaborationDiagrams()
		{
			foreach (ActionUseArea area in new ActionUseArea[] { ActionUseArea.InNewDiagramDialog, ActionUseArea.InModelViewContextMenu })
			{
				ActionContext context = new ActionContext();
				context.SetParameter("$usearea", area);
				List<string> offered = myHost.Actions.GetActions(context, false).ConvertAll(a => a.Id);
				Assert.Contains("$create_sequence_diagram", offered);
				Assert.Contains("$create_collaboration_diagram", offered);
			}
		}

		string RegistrationClass(Entity element)
		{
			return myModel.getMetaInfo(element).TheRegistrationClass;
		}

		// 024 builds its generated diagram through this part's SDA model: a sequence view of an
		// interaction diagram in the package; its view type switches it to a collaboration view
		// and back, and the registration class (which viewmap, layout and actions serve it) follows.
		[Fact]
		public void ADiagramSetUpForGenerationIsASequenceViewThatSwitchesToCollaborationAndBack()
		{
			SdaModel sda = SdaModelAccess.Instance.setupModel(Package("orders"), "Orders");
			ReferenceCollection diagram = sda.CorrespondingDiagram;
			Assert.Equal("Interaction Diagram", diagram.getUniqueName().getMetaclass());
			Assert.Equal("Orders", ((PropertyMap)diagram).getPropertyValue("$name"));
			Assert.Equal("rc:Sequence Diagram", RegistrationClass(diagram));

			((PropertyMap)diagram).setPropertyValue("@ViewType", "Collaboration");
			Assert.Equal("rc:Collaboration Diagram", RegistrationClass(diagram));

			((PropertyMap)diagram).setPropertyValue("@ViewType", "Sequence");
			Assert.Equal("rc:Sequence Diagram", RegistrationClass(diagram));
		}

		// The new-diagram actions put the view type on the template they create the diagram from; the
		// collaboration diagram is a collaboration view from the start.
		[Fact]
		public void TheCreateDiagramActionsGiveTheirViewType()
		{
			Entity package = Package("views");
			foreach (string[] kind in new string[][] { new string[] { "$create_collaboration_diagram", "Collaboration" }, new string[] { "$create_sequence_diagram", "Sequence" } })
			{
				ActionContext context = new ActionContext();
				context.SetParameter("$subject", package);
				// the name the new-diagram dialog gives it
				Entity template = myModel.createEntityTemplate();
				Hashtable properties = new Hashtable();
				properties["$name"] = kind[1];
				template.setObjectPropertyValue("ElementProperties", properties);
				context.SetParameter("$template", template);
				Elrevia.Together.Diagram.Basics.Actions.BaseCreateDiagramAction action = (Elrevia.Together.Diagram.Basics.Actions.BaseCreateDiagramAction)myHost.Actions.GetAction(kind[0]);
				Assert.True(action.Apply(context));

				ReferenceCollection diagram = (ReferenceCollection)action.CreatedEntity;
				Assert.Equal(kind[1], ((PropertyMap)diagram).getPropertyValue("@ViewType"));
				Assert.Equal("rc:" + kind[1] + " Diagram", RegistrationClass(diagram));
			}
		}
	}
}
