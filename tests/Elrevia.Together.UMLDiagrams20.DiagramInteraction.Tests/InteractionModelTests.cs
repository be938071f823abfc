using System;
using System.Collections;
using System.Collections.Generic;
using Elrevia.Together.Actions;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.ModelBasics.Tests;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider;
using Elrevia.Together.OpenAPI3.Notify;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.ServiceProvider;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.InternalAPI.Diagram;
using Moq;
using Xunit;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Tests
{
	// 048's model host (a UML 2.0 design project) with this part's two modules loaded as the plugin
	// manager loads them, and their actions in the action registry.
	public class Interaction20Host : ActionModelHost
	{
		// the core's resources: an element's default name is its metaclass name
		readonly IResManager myResources = Resources();
		readonly Dictionary<Type, object> myMore = new Dictionary<Type, object>();

		static IResManager Resources()
		{
			Mock<IResManager> resources = new Mock<IResManager> { DefaultValue = DefaultValue.Mock };
			resources.Setup(m => m.GetStringResource("MetaclassName", It.IsAny<object[]>())).Returns<string, object[]>((kind, data) => (string)data[0]);
			// the core's images (blank), as the diagram's handles read them
			Mock<IResProvider> core = new Mock<IResProvider> { DefaultValue = DefaultValue.Mock };
			core.Setup(r => r.GetBitmap(It.IsAny<string>())).Returns(() => new System.Drawing.Bitmap(16, 16));
			resources.Setup(m => m.CoreResourceProvider()).Returns(core.Object);
			return resources.Object;
		}

		public Interaction20Host() : base("Elrevia.Together.UMLDiagrams20.DiagramInteraction")
		{
			Elrevia.Together.InternalAPI.License.LicenseManagerAccess.LicenseManager = new Mock<Elrevia.Together.InternalAPI.License.ILicenseManager>().Object;
			// the diagram core's part (006), as its [assembly: TogetherService] line registers it, and
			// the services it looks up; it reads the loaded diagram providers when the core says so
			myMore[typeof(Elrevia.Together.InternalAPI.Undo.IUndoService)] = new Mock<Elrevia.Together.InternalAPI.Undo.IUndoService> { DefaultValue = DefaultValue.Mock }.Object;
			myMore[typeof(Elrevia.Together.OpenAPI3.Selection.ISelectionManager)] = new Mock<Elrevia.Together.OpenAPI3.Selection.ISelectionManager>().Object;
			myMore[typeof(Elrevia.Together.OpenAPI3.Actions.ToolBox.IToolboxManager)] = new Mock<Elrevia.Together.OpenAPI3.Actions.ToolBox.IToolboxManager>().Object;
			foreach (TogetherServiceAttribute service in typeof(Elrevia.Together.Diagram.Core.DiagramManager).Assembly.GetCustomAttributes(typeof(TogetherServiceAttribute), false))
			{
				object implementer = Activator.CreateInstance(service.Description.ImplementerType);
				foreach (Type t in service.Interfaces)
					myMore[t] = implementer;
			}
			Send(EVENT_CATEGORY.EC_EXTENSIONPROVIDER, EXTENSION_PROVIDER_EVENTS.EP_EXTENSIONS_LOADED);
			RegisterActions();
		}

		public override object GetService(Type serviceType)
		{
			if (serviceType == typeof(IResManager))
				return myResources;
			if (myMore.ContainsKey(serviceType))
				return myMore[serviceType];
			return base.GetService(serviceType);
		}

		protected override IEnumerator LoadedExtensions(IExtensionProviderManager manager, string type)
		{
			return type == "Module.ExtType.Diagram" ? Loaded.FindAll(p => p.Type == type).GetEnumerator() : manager.GetLoadedExtensions(type);
		}
	}

	public partial class InteractionModelTests : IClassFixture<Interaction20Host>
	{
		readonly Model myModel = ModelAccess.getInstance();
		readonly Interaction20Host myHost;

		public InteractionModelTests(Interaction20Host host)
		{
			myHost = host;
		}

		Entity Project()
		{
			return myModel.childEntities().next();
		}

		ReferenceCollection CreateDiagram(string actionId, string name)
		{
			ActionContext context = new ActionContext();
			context.SetParameter("$subject", Project());
			Entity template = myModel.createEntityTemplate();
			Hashtable properties = new Hashtable();
			properties["$name"] = name;
			template.setObjectPropertyValue("ElementProperties", properties);
			context.SetParameter("$template", template);
			BaseCreateDiagramAction action = (BaseCreateDiagramAction)myHost.Actions.GetAction(actionId);
			Assert.True(action.IsApplicable(context));
			Assert.True(action.Apply(context));
			return (ReferenceCollection)action.CreatedEntity;
		}

		Reference CreateNode(string actionId, ReferenceCollection diagram, int x)
		{
			ActionContext context = new ActionContext();
			context.SetParameter("$subject", diagram);
			context.SetParameter("$diagram", diagram);
			BaseCreateNodeAction action = (BaseCreateNodeAction)myHost.Actions.GetAction(actionId);
			Assert.True(action.Apply(context));
			return action.CreatedReference;
		}

		Reference CreateMessage(ReferenceCollection diagram, Reference source, Reference destination)
		{
			ActionContext context = new ActionContext();
			context.SetParameter("$subject", diagram);
			context.SetParameter("$diagram", diagram);
			context.SetParameter("Source", source);
			context.SetParameter("Destination", destination);
			BaseCreateLinkAction action = (BaseCreateLinkAction)myHost.Actions.GetAction("$create_message");
			Assert.True(action.CanApply(context));
			action.Apply(context);
			return action.CreatedReference;
		}

		static List<Entity> Children(Entity parent, string metaclass)
		{
			List<Entity> result = new List<Entity>();
			EntityEnumeration children = parent.childEntities();
			while (children.hasMoreElements())
			{
				Entity child = children.next();
				if (metaclass.Equals(child.getUniqueName().getMetaclass()))
					result.Add(child);
			}
			return result;
		}

		// A lifeline made on a new sequence diagram stands in the diagram's interaction and is shown
		// on the diagram under the interaction's frame.
		[Fact]
		public void ALifelineIsMadeOnANewSequenceDiagram()
		{
			ReferenceCollection diagram = CreateDiagram("$create_sequence_diagram_20", "Orders");
			Reference lifeline = CreateNode("$create_lifeline", diagram, 50);
			Assert.NotNull(lifeline);
			Assert.Equal("SD20_Lifeline", lifeline.getEntity().getUniqueName().getMetaclass());
			Assert.Same(Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils.InteractionModelHelper.GetInteraction(diagram), lifeline.getEntity().getParent());
			Assert.Equal("SD20_Interaction", lifeline.getParentReference().getUniqueName().getMetaclass());
		}

		// A message between two lifelines is sent from an invocation on the sender and received by
		// an execution on the receiver; each message has its own pair, numbered in its order.
		[Fact]
		public void MessagesBetweenTwoLifelinesGoFromInvocationsToExecutions()
		{
			ReferenceCollection diagram = CreateDiagram("$create_sequence_diagram_20", "Calls");
			Reference client = CreateNode("$create_lifeline", diagram, 50);
			Reference supplier = CreateNode("$create_lifeline", diagram, 250);
			CreateMessage(diagram, client, supplier);
			CreateMessage(diagram, client, supplier);

			List<Entity> invocations = Children(client.getEntity(), "SD20_Int_InvocationSpecification");
			Assert.Equal(2, invocations.Count);
			Assert.Equal(2, Children(supplier.getEntity(), "SD20_ExecutionSpecification").Count);
			for (int i = 0; i < 2; i++)
			{
				Link message = (Link)Children(invocations[i], "SD20_Message")[0];
				Assert.Same(invocations[i], message.Source);
				Entity execution = (Entity)message.Destination;
				Assert.Equal("SD20_ExecutionSpecification", execution.getUniqueName().getMetaclass());
				Assert.Same(supplier.getEntity(), execution.getParent());
				Assert.Equal((i + 1).ToString(), ((PropertyMap)message).getPropertyValue("call_cachedSequenceNumber"));
			}
		}

		// A message starts from a lifeline or an execution, not from an invocation; an execution
		// receives only its own calls, so a message from another lifeline is refused there.
		[Fact]
		public void AMessageStartsOnALifelineAndAnExecutionTakesOnlyItsOwn()
		{
			ReferenceCollection diagram = CreateDiagram("$create_sequence_diagram_20", "Rules");
			Reference client = CreateNode("$create_lifeline", diagram, 50);
			Reference supplier = CreateNode("$create_lifeline", diagram, 250);
			CreateMessage(diagram, client, supplier);
			Entity invocation = Children(client.getEntity(), "SD20_Int_InvocationSpecification")[0];
			Entity execution = Children(supplier.getEntity(), "SD20_ExecutionSpecification")[0];

			ICreateElementAction message = (ICreateElementAction)myHost.Actions.GetAction("$create_message");
			ActionContext context = new ActionContext();
			context.SetParameter("$diagram", diagram);
			Assert.True(message.CanAcceptSource(context, client.getEntity()));
			Assert.False(message.CanAcceptSource(context, invocation));

			context.SetParameter("Source", client.getEntity());
			Assert.True(message.CanAcceptDestination(context, supplier.getEntity()));
			Assert.False(message.CanAcceptDestination(context, execution));
			context.SetParameter("Source", execution);
			Assert.True(message.CanAcceptDestination(context, execution));
		}

		// An interaction use's label typed in place as "r=Foo(a, b)" keeps its arguments.
		[Fact]
		public void AnInteractionUseTypedInPlaceKeepsItsArguments()
		{
			ReferenceCollection diagram = CreateDiagram("$create_sequence_diagram_20", "Uses");
			Reference lifeline = CreateNode("$create_lifeline", diagram, 50);
			ActionContext context = new ActionContext();
			context.SetParameter("$subject", lifeline.getEntity());
			context.SetParameter("$diagram", diagram);
			BaseCreateNodeAction create = (BaseCreateNodeAction)myHost.Actions.GetAction("$create_interaction_occurence");
			Assert.True(create.Apply(context));
			Reference use = create.CreatedReference;
			Type helper = typeof(Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes.InteractionOccurenceShape).GetNestedType("InteractionOccurenceInplaceHelper", System.Reflection.BindingFlags.NonPublic);
			helper.GetMethod("ParseInputString").Invoke(null, new object[] { "r=Foo(a, b)", use });

			Assert.Equal("a, b", use.getEntity().getPropertyValue("arguments"));
		}
	
		// The diagram opened as the IDE opens its file: the document builds the drawing, whose
		// sequence layout places what the actions add.
		IDiagramDrawing Open(ReferenceCollection diagram)
		{
			string file = null;
			foreach (string f in System.IO.Directory.GetFiles(myHost.Folder, "*.txvSequenceDiagram20", System.IO.SearchOption.AllDirectories))
				if (diagram.getUniqueName().getUin() == Elrevia.Together.DesignModel.DSModel.DesignModelAccess.Model.GetDiagramUin(f))
					file = f;
			IDiagramDocumentManager documents = (IDiagramDocumentManager)ServiceProvider.Instance.GetService(typeof(IDiagramDocumentManager));
			IDiagramDocument document = documents.getDocument(file, true);
			document.GetControl();
			document.GetType().GetMethod("OnGotFocus", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(document, null);
			return DiagramDrawingManagerAccess.Manager.getDiagram(diagram);
		}

		static System.Drawing.Rectangle Bounds(IDiagramDrawing drawing, Element element)
		{
			Reference reference = element as Reference;
			Elrevia.Together.DrawingSurface.Shapes.Shape shape = (Elrevia.Together.DrawingSurface.Shapes.Shape)drawing.getDiagramElement(reference.getUniqueName().getID());
			return new System.Drawing.Rectangle(shape.Location, shape.Size);
		}

		// On an open sequence diagram the layout places lifelines side by side and the messages
		// between them top to bottom in their order, each from its invocation on the sender's line
		// to its execution on the receiver's, at one height.
		[Fact]
		public void TheLayoutPlacesLifelinesSideBySideAndMessagesTopToBottom()
		{
			ReferenceCollection diagram = CreateDiagram("$create_sequence_diagram_20", "Layout");
			IDiagramDrawing drawing = Open(diagram);
			Reference client = CreateNode("$create_lifeline", diagram, 50);
			Reference supplier = CreateNode("$create_lifeline", diagram, 250);
			CreateMessage(diagram, client, supplier);
			CreateMessage(diagram, supplier, client);

			System.Drawing.Rectangle left = Bounds(drawing, client);
			System.Drawing.Rectangle right = Bounds(drawing, supplier);
			Assert.True(left.Right < right.Left);
			List<Entity> invocations = Children(client.getEntity(), "SD20_Int_InvocationSpecification");
			invocations.AddRange(Children(supplier.getEntity(), "SD20_Int_InvocationSpecification"));
			int previous = 0;
			foreach (Entity invocation in invocations)
			{
				Link message = (Link)Children(invocation, "SD20_Message")[0];
				System.Drawing.Rectangle send = Bounds(drawing, diagram.FindReferenceForOrigin(invocation));
				System.Drawing.Rectangle receive = Bounds(drawing, diagram.FindReferenceForOrigin((Entity)message.Destination));
				Assert.True(send.Top > previous);
				Assert.Equal(send.Top, receive.Top);
				previous = send.Top;
			}
		}

		// A lifeline moved to the right on an open sequence diagram pushes the next one along, so
		// the two stay apart after the layout.
		[Fact]
		public void ALifelineMovedRightPushesTheNextOneAlong()
		{
			ReferenceCollection diagram = CreateDiagram("$create_sequence_diagram_20", "Shift");
			IDiagramDrawing drawing = Open(diagram);
			CreateNode("$create_lifeline", diagram, 50);
			Reference middle = CreateNode("$create_lifeline", diagram, 250);
			Reference last = CreateNode("$create_lifeline", diagram, 450);
			Elrevia.Together.DrawingSurface.Shapes.Shape shape = (Elrevia.Together.DrawingSurface.Shapes.Shape)drawing.getDiagramElement(middle.getUniqueName().getID());
			shape.Location = new System.Drawing.Point(shape.Location.X + 100, shape.Location.Y);
			drawing.layout(false);

			Assert.True(Bounds(drawing, middle).Right < Bounds(drawing, last).Left);
		}

		// A lifeline on an open sequence diagram shows its head at the top and its line below it
		// through its centre, where the message tool finds the lifeline.
		[Fact]
		public void ALifelineShowsItsHeadAndItsLineWhereTheMessageToolFindsIt()
		{
			ReferenceCollection diagram = CreateDiagram("$create_sequence_diagram_20", "Heads");
			IDiagramDrawing drawing = Open(diagram);
			Reference lifeline = CreateNode("$create_lifeline", diagram, 50);
			Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes.LifelineShape shape = (Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes.LifelineShape)drawing.getDiagramElement(lifeline.getUniqueName().getID());
			System.Drawing.Rectangle bounds = new System.Drawing.Rectangle(shape.Location, shape.Size);
			System.Drawing.Rectangle head = new System.Drawing.Rectangle(shape.getHeadElement().Location, shape.getHeadElement().Size);
			System.Drawing.Rectangle line = new System.Drawing.Rectangle(shape.getLineElement().Location, shape.getLineElement().Size);
			Assert.Equal(new System.Drawing.Rectangle(bounds.X, bounds.Y, bounds.Width, Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.GeometryConstants.LifeLine.HEIGHT), head);
			Assert.Equal(bounds.X + bounds.Width / 2, line.X);
			Assert.Equal(head.Bottom, line.Top);
			Assert.Equal(bounds.Bottom, line.Bottom);
			Assert.Same(shape, drawing.findElement(line.X, line.Top + 20));
		}
	}
}
