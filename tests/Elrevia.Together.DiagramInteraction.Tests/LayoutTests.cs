using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Elrevia.Together.Actions;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Link;
using Elrevia.Together.InternalAPI.Diagram;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Commands;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Batch;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider;
using Elrevia.Together.OpenAPI3.Notify;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.ServiceProvider;
using Moq;
using Xunit;

namespace Elrevia.Together.DiagramInteraction.Tests
{
	// The interaction host with the diagram core (006) started, so a diagram opens as the IDE opens
	// it and its drawing is laid out by this part's layouts; commands run as the core's undo service
	// runs them, in one model batch.
	public class LayoutHost : InteractionHost
	{
		readonly Dictionary<Type, object> myMore = new Dictionary<Type, object>();
		IExtensionProviderManager myExtensions;

		class BatchCommands : ICommandProcessor
		{
			public void ExecuteCommand(ICommand cmd) { Run(cmd); }
			public void ExecuteUndoableCommand(IUndoableCommand cmd) { Run(cmd); }
			static void Run(ICommand cmd) { ModelAccess.getInstance().getTransactionHelper().ExecuteBatchProcess(new ModelBatch(data => { cmd.Execute(); return null; })); }
		}

		public LayoutHost()
		{
			myMore[typeof(ICommandProcessor)] = new BatchCommands();
			myMore[typeof(Elrevia.Together.InternalAPI.Undo.IUndoService)] = new Mock<Elrevia.Together.InternalAPI.Undo.IUndoService> { DefaultValue = DefaultValue.Mock }.Object;
			// the core's resources, on the one resource manager the modules loaded with (it reads the
			// parts' strings as their keys): an element's default name is its metaclass name; the
			// core's images (blank), as the shapes' handles read them
			Mock<IResManager> resources = Mock.Get((IResManager)base.GetService(typeof(IResManager)));
			resources.Setup(m => m.GetStringResource("MetaclassName", It.IsAny<object[]>())).Returns<string, object[]>((kind, data) => (string)data[0]);
			Mock<IResProvider> core = new Mock<IResProvider> { DefaultValue = DefaultValue.Mock };
			core.Setup(r => r.GetBitmap(It.IsAny<string>())).Returns(() => new Bitmap(16, 16));
			resources.Setup(m => m.CoreResourceProvider()).Returns(core.Object);
			// the core's property editors (an object shape reads its persistence editor's converter)
			myMore[typeof(Elrevia.Together.OpenAPI3.Inspector.IPropertyManager)] = new Mock<Elrevia.Together.OpenAPI3.Inspector.IPropertyManager> { DefaultValue = DefaultValue.Mock }.Object;
			myMore[typeof(Elrevia.Together.OpenAPI3.Selection.ISelectionManager)] = new Mock<Elrevia.Together.OpenAPI3.Selection.ISelectionManager>().Object;
			myMore[typeof(Elrevia.Together.OpenAPI3.Actions.ToolBox.IToolboxManager)] = new Mock<Elrevia.Together.OpenAPI3.Actions.ToolBox.IToolboxManager>().Object;
			foreach (TogetherServiceAttribute service in typeof(Elrevia.Together.Diagram.Core.DiagramManager).Assembly.GetCustomAttributes(typeof(TogetherServiceAttribute), false))
			{
				object implementer = Activator.CreateInstance(service.Description.ImplementerType);
				foreach (Type t in service.Interfaces)
					myMore[t] = implementer;
			}
			Send(EVENT_CATEGORY.EC_EXTENSIONPROVIDER, EXTENSION_PROVIDER_EVENTS.EP_EXTENSIONS_LOADED);
		}

		public override object GetService(Type serviceType)
		{
			if (myMore.ContainsKey(serviceType))
				return myMore[serviceType];
			if (serviceType == typeof(IExtensionProviderManager))
			{
				// the diagram core reads the diagram providers the modules loaded
				if (myExtensions == null)
				{
					IExtensionProviderManager manager = (IExtensionProviderManager)base.GetService(serviceType);
					Mock<IExtensionProviderManager> loaded = new Mock<IExtensionProviderManager>();
					loaded.Setup(m => m.Load(It.IsAny<IExtensionProvider>())).Callback<IExtensionProvider>(p => manager.Load(p));
					loaded.Setup(m => m.Load(It.IsAny<IExtensionProvider[]>())).Callback<IExtensionProvider[]>(ps => manager.Load(ps));
					loaded.Setup(m => m.GetLoadedExtensions(It.IsAny<string>())).Returns<string>(t => t == "Module.ExtType.Diagram" ? Loaded.FindAll(p => p.Type == t).GetEnumerator() : manager.GetLoadedExtensions(t));
					myExtensions = loaded.Object;
				}
				return myExtensions;
			}
			return base.GetService(serviceType);
		}
	}

	// one host for the part's tests: the model and the design model stay one per process
	[CollectionDefinition("interaction host")]
	public class InteractionHostCollection : ICollectionFixture<LayoutHost>
	{
	}

	[Collection("interaction host")]
	public class LayoutTests
	{
		readonly Model myModel = ModelAccess.getInstance();
		readonly LayoutHost myHost;
		readonly InteractionTests myDiagrams;

		public LayoutTests(LayoutHost host)
		{
			myHost = host;
			myDiagrams = new InteractionTests(host);
		}

		// The diagram opened as the IDE opens its file: the document builds the drawing.
		IDiagramDrawing Open(ReferenceCollection diagram)
		{
			string file = null;
			foreach (string f in System.IO.Directory.GetFiles(myHost.Folder, "*.txvint", System.IO.SearchOption.AllDirectories))
				if (diagram.getUniqueName().getUin() == Elrevia.Together.DesignModel.DSModel.DesignModelAccess.Model.GetDiagramUin(f))
					file = f;
			IDiagramDocumentManager documents = (IDiagramDocumentManager)ServiceProvider.Instance.GetService(typeof(IDiagramDocumentManager));
			IDiagramDocument document = documents.getDocument(file, true);
			document.GetControl();
			document.GetType().GetMethod("OnGotFocus", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(document, null);
			return DiagramDrawingManagerAccess.Manager.getDiagram(diagram);
		}

		// An action run as the diagram's tools and menus run it: through the command processor.
		void Run(string id, ReferenceCollection diagram, Hashtable more)
		{
			IActionContext context = ActionsAccess.ContextCreator.CreateContext(ActionUseArea.PopupMenu, diagram);
			more["$diagram"] = diagram;
			ActionsAccess.ContextCreator.AddContextParameters(context, more);
			IAction action = myHost.Actions.GetAction(id);
			ActionsUtil.ExecuteUndoableAction(action, context);
		}

		List<Reference> Objects(ReferenceCollection diagram)
		{
			List<Reference> objects = new List<Reference>();
			ReferenceEnumeration references = diagram.references();
			while (references.hasMoreElements())
			{
				Reference reference = references.next();
				if ("Object".Equals(reference.getUniqueName().getMetaclass()))
					objects.Add(reference);
			}
			return objects;
		}

		// The message references of the diagram, in their chain order.
		List<Reference> Messages(ReferenceCollection diagram)
		{
			List<Reference> messages = new List<Reference>();
			foreach (Reference obj in Objects(diagram))
				Collect(obj, messages);
			messages.Sort((a, b) => Chain(a).CompareTo(Chain(b)));
			return messages;
		}

		static void Collect(Reference parent, List<Reference> messages)
		{
			ReferenceEnumeration children = parent.references();
			while (children.hasMoreElements())
			{
				Reference child = children.next();
				if ("Message Link".Equals(child.getUniqueName().getMetaclass()))
					messages.Add(child);
				Collect(child, messages);
			}
		}

		static int Chain(Reference message)
		{
			return int.Parse(((PropertyMap)message.getEntity()).getPropertyValue("@ChainNumber"));
		}

		ReferenceCollection DiagramWithTwoMessages(string name, out IDiagramDrawing drawing)
		{
			ReferenceCollection diagram = myDiagrams.SequenceDiagram(name);
			drawing = Open(diagram);
			for (int i = 0; i < 2; i++)
				Run("&create_interaction_object", diagram, new Hashtable { { "$bounds", new Rectangle(40 + 200 * i, 20, 0, 0) } });
			List<Reference> objects = Objects(diagram);
			Assert.Equal(2, objects.Count);
			for (int i = 0; i < 2; i++)
				Run("$diagram.interaction.tbx.create_message_link", diagram, new Hashtable { { "Source", objects[0] }, { "Destination", objects[1] } });
			return diagram;
		}

		// Laid out, the sequence view puts the objects side by side and the messages top to bottom
		// in their order, each going across from the sender's activation to the receiver's.
		[Fact]
		public void TheSequenceLayoutPlacesMessagesTopToBottomInTheirOrder()
		{
			IDiagramDrawing drawing;
			ReferenceCollection diagram = DiagramWithTwoMessages("ordered", out drawing);
			drawing.layout(false);

			List<Reference> objects = Objects(diagram);
			Rectangle client = drawing.getDiagramElement(objects[0].getUniqueName().getID()).DisplayBox;
			Rectangle supplier = drawing.getDiagramElement(objects[1].getUniqueName().getID()).DisplayBox;
			Assert.True(client.Right < supplier.Left);
			List<Reference> messages = Messages(diagram);
			Assert.Equal(2, messages.Count);
			int previous = client.Top;
			foreach (Reference message in messages)
			{
				ILinkShape shape = (ILinkShape)drawing.getDiagramElement(message.getUniqueName().getID());
				Assert.True(shape.SourcePoint.Y > previous);
				Assert.Equal(shape.SourcePoint.Y, shape.DestinationPoint.Y);
				Assert.True(shape.SourcePoint.X < shape.DestinationPoint.X);
				// the sender's and the receiver's activations start at the message
				Assert.Equal(shape.SourcePoint.Y, drawing.getDiagramElement(((Reference)((Link)message).Source).getUniqueName().getID()).DisplayBox.Top);
				Assert.Equal(shape.SourcePoint.Y, drawing.getDiagramElement(((Reference)((Link)message).Destination).getUniqueName().getID()).DisplayBox.Top);
				previous = shape.SourcePoint.Y;
			}
		}

		// A message to itself is laid out on the sender's lifeline: the called activation stands
		// inside the calling one, a little to its right, and the object keeps its width.
		[Fact]
		public void AMessageToItselfNestsItsActivationOnTheLifeline()
		{
			ReferenceCollection diagram = myDiagrams.SequenceDiagram("nested");
			IDiagramDrawing drawing = Open(diagram);
			Run("&create_interaction_object", diagram, new Hashtable { { "$bounds", new Rectangle(40, 20, 0, 0) } });
			Reference obj = Objects(diagram)[0];
			int width = drawing.getDiagramElement(obj.getUniqueName().getID()).DisplayBox.Width;
			for (int i = 0; i < 2; i++)
				Run("$diagram.interaction.tbx.create_self_message_link", diagram, new Hashtable { { "Source", obj }, { "Destination", obj } });
			drawing.layout(false);

			Rectangle lifeline = drawing.getDiagramElement(obj.getUniqueName().getID()).DisplayBox;
			Assert.Equal(width, lifeline.Width);
			List<Reference> messages = new List<Reference>();
			Collect(obj, messages);
			Assert.Equal(2, messages.Count);
			foreach (Reference message in messages)
			{
				Rectangle caller = drawing.getDiagramElement(((Reference)((Link)message).Source).getUniqueName().getID()).DisplayBox;
				Rectangle called = drawing.getDiagramElement(((Reference)((Link)message).Destination).getUniqueName().getID()).DisplayBox;
				Assert.True(caller.Left < called.Left && called.Right <= caller.Right);
				Assert.True(caller.Top < called.Top && called.Bottom <= caller.Bottom);
				Assert.True(lifeline.Left < caller.Left && caller.Right < lifeline.Right);
			}
		}

		// Shown as a collaboration, the diagram keeps its objects, joined by a collaboration link
		// that carries the messages; shown as a sequence again, the messages stand in their order
		// on the objects' activations and the layout places them as before.
		[Fact]
		public void ASequenceDiagramSwitchesToTheCollaborationViewAndBack()
		{
			IDiagramDrawing drawing;
			ReferenceCollection diagram = DiagramWithTwoMessages("switched", out drawing);
			drawing.layout(false);

			Run("$diagram.interaction.show_as_collaboration", diagram, new Hashtable());
			Assert.Equal("rc:Collaboration Diagram", myModel.getMetaInfo(diagram).TheRegistrationClass);
			drawing = DiagramDrawingManagerAccess.Manager.getDiagram(diagram);
			List<Reference> objects = Objects(diagram);
			Assert.Equal(2, objects.Count);
			foreach (Reference obj in objects)
				Assert.NotNull(drawing.getDiagramElement(obj.getUniqueName().getID()));

			Run("$diagram.interaction.show_as_sequence", diagram, new Hashtable());
			Assert.Equal("rc:Sequence Diagram", myModel.getMetaInfo(diagram).TheRegistrationClass);
			drawing = DiagramDrawingManagerAccess.Manager.getDiagram(diagram);
			Assert.Equal(2, Objects(diagram).Count);
			List<Reference> messages = Messages(diagram);
			Assert.Equal(2, messages.Count);
			drawing.layout(false);
			int previous = 0;
			foreach (Reference message in messages)
			{
				Assert.Equal("Activation", message.getParentReference().getUniqueName().getMetaclass());
				ILinkShape shape = (ILinkShape)drawing.getDiagramElement(message.getUniqueName().getID());
				Assert.True(shape.SourcePoint.Y > previous);
				previous = shape.SourcePoint.Y;
			}
		}
	}
}
