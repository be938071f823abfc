using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Core;
using Elrevia.Together.InternalAPI.Diagram;
using Elrevia.Together.InternalAPI.License;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.InternalAPI.Undo;
using Elrevia.Together.Model3.Tests;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.ToolBox;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.Performers;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.OpenAPI3.Notify;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Selection;
using Elrevia.Together.OpenAPI3.ServiceProvider;
using Moq;
using Xunit;

namespace Elrevia.Together.Diagram.Core.Tests
{
	/// <summary>
	/// The real model (018's test host) plus the services the diagram core looks up: the diagram
	/// manager as 006 registers it, the core's selection manager, and mocks for undo, actions and the design-model
	/// storage (which file holds which diagram). One host for all tests, as the access classes cache.
	/// </summary>
	class DiagramHost : ModelHost
	{
		public static readonly DiagramHost Instance = new DiagramHost();

		readonly Dictionary<Type, object> myMore = new Dictionary<Type, object>();
		public readonly Dictionary<string, string> Files = new Dictionary<string, string>();
		public readonly DiagramManager Manager;
		public readonly Mock<IIdeService> Ide = new Mock<IIdeService>();

		DiagramHost()
		{
			myMore[typeof(IUndoService)] = new Mock<IUndoService> { DefaultValue = DefaultValue.Mock }.Object;
			// 002's, as its [assembly: TogetherService] line makes it; it keeps contexts only where modelling is licensed
			LicenseManagerAccess.LicenseManager = Mock.Of<ILicenseManager>(l => l.IsModelingEnabled());
			myMore[typeof(ISelectionManager)] = Activator.CreateInstance(typeof(Elrevia.Together.Core.TogetherCore).Assembly.GetCustomAttributes(typeof(TogetherServiceAttribute), false)
				.Cast<TogetherServiceAttribute>().First(s => s.Interfaces.Contains(typeof(ISelectionManager))).Description.ImplementerType);
			myMore[typeof(IActionContextCreator)] = new Mock<IActionContextCreator>().Object;
			myMore[typeof(IToolboxManager)] = new Mock<IToolboxManager>().Object;
			Mock<IIdeProjectManager> projects = new Mock<IIdeProjectManager>();
			projects.Setup(m => m.GetLibrariesModelSupportFolderPath()).Returns("c:\\libraries\\");
			myMore[typeof(IIdeProjectManager)] = projects.Object;
			myMore[typeof(IResManager)] = new Mock<IResManager> { DefaultValue = DefaultValue.Mock }.Object;
			myMore[typeof(IIdeService)] = Ide.Object;
			foreach (TogetherServiceAttribute service in typeof(DiagramManager).Assembly.GetCustomAttributes(typeof(TogetherServiceAttribute), false))
			{
				object implementer = Activator.CreateInstance(service.Description.ImplementerType);
				foreach (Type t in service.Interfaces)
					myMore[t] = implementer;
			}
			Manager = (DiagramManager)myMore[typeof(IDiagramDrawingManager)];
			Mock<IDSModel> storage = new Mock<IDSModel>();
			storage.Setup(m => m.GetDiagramUin(It.IsAny<string>())).Returns((string f) => Files.ContainsKey(f) ? Files[f] : null);
			Storage.Set(storage.Object);
			ExtensionManagerAccess.Manager.Load(new TestDiagramExtensions());
			Send(EVENT_CATEGORY.EC_EXTENSIONPROVIDER, EXTENSION_PROVIDER_EVENTS.EP_EXTENSIONS_LOADED);
		}

		public override object GetService(Type serviceType)
		{
			object service;
			return myMore.TryGetValue(serviceType, out service) ? service : base.GetService(serviceType);
		}

		class Storage : DesignModelAccess
		{
			public static void Set(IDSModel model) { setInstance(model); }
		}
	}

	// A class is shown on a diagram as one node at the diagram's top level.
	class TestDiagramExtensions : DiagramExtensionProvider
	{
		public TestDiagramExtensions() : base("TestDiagram")
		{
			addViewmap("Class", new ClassViewmap());
			addLayoutFactory(new LayoutFactory());
		}
	}

	// Every diagram's layout hands its change events to Changed, as the layout manager (009) reads them.
	class LayoutFactory : IDiagramLayoutFactory
	{
		public static Action<IDiagramEvent> Changed;
		public IDiagramLayout createDiagramLayout(IDiagramDrawing diagram)
		{
			Mock<IDiagramLayout> layout = new Mock<IDiagramLayout>();
			layout.Setup(l => l.elementsChanged(It.IsAny<IDiagramEvent>())).Callback((IDiagramEvent e) => { if (Changed != null) Changed(e); });
			return layout.Object;
		}
	}

	class ClassViewmap : IViewmap
	{
		// Run once when the next shape is made (as a reference collection loading its references commits a model transaction).
		public static Action OnCreate;
		public Reference resolveContainer(Reference reference, IDiagramDrawing diagram) { return diagram.DiagramReference; }
		public IDiagramElement createDiagramElement(Reference reference, IDiagramElement parent, string type)
		{
			Action once = OnCreate;
			OnCreate = null;
			if (once != null)
				once();
			Mock<IDiagramNode> node = new Mock<IDiagramNode>();
			node.SetupAllProperties();
			node.Setup(n => n.ElementReference).Returns(reference);
			node.Setup(n => n.Id).Returns(reference.getUniqueName().getID());
			// a disposed shape has no parent any more (005 TopShape.Dispose)
			bool disposed = false;
			node.Setup(n => n.Parent).Returns(() => disposed ? null : parent);
			node.Setup(n => n.Dispose()).Callback(() => disposed = true);
			node.Setup(n => n.Diagram).Returns(parent.Diagram);
			node.Setup(n => n.Visible).Returns(true);
			node.Setup(n => n.Selectable).Returns(true);
			node.Setup(n => n.ElementEntity).Returns((Entity)reference.getEntity());
			node.Setup(n => n.getMetaclass()).Returns(reference.getEntity().getUniqueName().getMetaclass());
			return node.Object;
		}
		public bool doesElementHaveToBeRebuiltOnModify(IDiagramElement diagel) { return false; }
		public string getChildShapeView(IDiagramElement parent, Reference reference) { return "Top"; }
		public bool addChildElement(IDiagramElement parent, IDiagramElement child) { return true; }
		public bool removeChildElement(IDiagramElement parent, IDiagramElement child) { return true; }
		public bool doesParentHaveToBeRebuiltOnChildRemove(IDiagramElement parent, IDiagramElement child) { return false; }
	}

	public class DiagramCoreTests
	{
		readonly DiagramHost myHost = DiagramHost.Instance;
		readonly Model myModel = ModelAccess.getInstance();

		ReferenceCollection NewDiagram(string file, params Entity[] shown)
		{
			ReferenceCollection diagram = myModel.createChildReferenceCollection("Diagram", null);
			foreach (Entity e in shown)
				diagram.addReference(e, null);
			myHost.Files[file] = diagram.getUniqueName().getUin();
			return diagram;
		}

		IDiagramDocument Open(string file)
		{
			// The IDE asks for the document of the file, shows its control and focuses it (the
			// focus notification names the file by the diagram's "$file", which the design model
			// serves and this host does not; the document is told directly).
			IDiagramDocument doc = myHost.Manager.getDocument(file, true);
			doc.GetControl();
			((DiagramDocument)doc).OnGotFocus();
			return doc;
		}

		[Fact]
		public void ADiagramFileOpensAsADocumentShowingItsClassesAndTheManagerFindsIt()
		{
			Entity a = myModel.createChildEntity("Class", null);
			ReferenceCollection diagram = NewDiagram("c:\\p\\first.txvpck", a);
			Reference ra = diagram.FindReferenceForOrigin(a);

			IDiagramDocument doc = Open("c:\\p\\first.txvpck");

			Assert.Same(doc, myHost.Manager.getDocument("c:\\p\\first.txvpck", false));
			Assert.Contains(doc, myHost.Manager.ActivatedDocuments);
			IDiagramDrawing drawing = myHost.Manager.getDiagram(diagram);
			Assert.Same(diagram, drawing.DiagramReference);
			IDiagramElement node = drawing.getDiagramElement(ra.getUniqueName().getID());
			Assert.NotNull(node);
			Assert.Same(node, myHost.Manager.findElementById(ra.getUniqueName().getID()));
			Assert.Contains(node, drawing.RootDiagramNode.ElementContainer.getDiagramElements().Cast<object>().ToList());
		}
		[Fact]
		public void AClassPutOnAnOpenDiagramInAModelTransactionAppearsOnIt()
		{
			Entity a = myModel.createChildEntity("Class", null);
			Entity b = myModel.createChildEntity("Class", null);
			ReferenceCollection diagram = NewDiagram("c:\\p\\second.txvpck", a);
			Open("c:\\p\\second.txvpck");
			IDiagramDrawing drawing = myHost.Manager.getDiagram(diagram);
			List<object> added = new List<object>();
			((Elrevia.Together.Diagram.Core.Diagram)drawing).DiagramUpdated += delegate(IDiagramUpdateDelta d) { added.AddRange(d.AddedDiagramElements.Cast<object>()); };

			Reference rb = null;
			myModel.getTransactionHelper().ExecuteBatchProcess(data => rb = diagram.addReference(b, null));

			IDiagramElement node = drawing.getDiagramElement(rb.getUniqueName().getID());
			Assert.NotNull(node);
			Assert.Same(rb, node.ElementReference);
			Assert.Equal(2, drawing.RootDiagramNode.ElementContainer.getDiagramElements().Count);
			Assert.Equal(new object[] { node }, added);
		}

		[Fact]
		public void ADiagramRebuiltByATransactionLeavesTheOtherDiagramsItChangedUpdatedToo()
		{
			Entity a = myModel.createChildEntity("Class", null);
			Entity b = myModel.createChildEntity("Class", null);
			Entity c = myModel.createChildEntity("Class", null);
			ReferenceCollection first = NewDiagram("c:\\p\\tenth.txvpck", a);
			ReferenceCollection second = NewDiagram("c:\\p\\eleventh.txvpck", b);
			Open("c:\\p\\tenth.txvpck");
			Open("c:\\p\\eleventh.txvpck");

			// as Show as Sequence (010) marks the diagram it switches
			Reference rc = null;
			myModel.getTransactionHelper().ExecuteBatchProcess(data => { second.setObjectPropertyValue("$rebuild_shape", true); second.addReference(c, null); return rc = first.addReference(c, null); });

			Assert.NotNull(myHost.Manager.getDiagram(first).getDiagramElement(rc.getUniqueName().getID()));
		}

		[Fact]
		public void AModelChangeCommittedWhileADiagramIsBuiltLeavesTheBuildWhole()
		{
			Entity a = myModel.createChildEntity("Class", null);
			Entity b = myModel.createChildEntity("Class", null);
			ReferenceCollection diagram = NewDiagram("c:\\p\\sixth.txvpck", a);
			ClassViewmap.OnCreate = () => myModel.getTransactionHelper().ExecuteBatchProcess(data => diagram.addReference(b, null));

			Open("c:\\p\\sixth.txvpck");

			IDiagramDrawing drawing = myHost.Manager.getDiagram(diagram);
			Assert.NotNull(drawing.getDiagramElement(diagram.FindReferenceForOrigin(a).getUniqueName().getID()));
		}

		[Fact]
		public void AClosedDocumentIsForgottenAndItsDiagramDisposed()
		{
			Entity a = myModel.createChildEntity("Class", null);
			ReferenceCollection diagram = NewDiagram("c:\\p\\third.txvpck", a);
			IDiagramDocument doc = Open("c:\\p\\third.txvpck");
			List<IDiagramDocument> closed = new List<IDiagramDocument>();
			doc.DocumentClosed += closed.Add;

			doc.Close(false);

			Assert.Equal(new[] { doc }, closed);
			Assert.Null(myHost.Manager.getDocument("c:\\p\\third.txvpck", false));
			Assert.Null(myHost.Manager.getDiagram(diagram));
			Assert.DoesNotContain(doc, myHost.Manager.ActivatedDocuments);
		}

		[Fact]
		public void ClosingTheDiagramWhoseSelectionIsActiveLeavesTheSelectionEmptyAndTellsItsListeners()
		{
			Entity a = myModel.createChildEntity("Class", null);
			ReferenceCollection diagram = NewDiagram("c:\\p\\ninth.txvpck", a);
			int id = diagram.FindReferenceForOrigin(a).getUniqueName().getID();
			IDiagramDocument doc = Open("c:\\p\\ninth.txvpck");
			myHost.Manager.getDiagram(diagram).DiagramSelection.setSelection(id);
			Assert.Equal(new[] { id }, Ids(SelectionManagerAccess.Manager.Selection.SelectedElementIds));
			int sent = myHost.Notifications.Sent.Count;

			doc.Close(false);

			// the object inspector's listener (032) reads the selection again and shows nothing of the closed diagram
			Assert.Empty(Ids(SelectionManagerAccess.Manager.Selection.SelectedElementIds));
			Assert.Contains(myHost.Notifications.Sent.Skip(sent), n => n.Category == EVENT_CATEGORY.SELECTION);
		}

		[Fact]
		public void ADiagramNotOpenedYetHasNoDocumentUnlessOneIsAskedToBeMade()
		{
			ReferenceCollection diagram = NewDiagram("c:\\p\\fourth.txvpck");

			Assert.Null(myHost.Manager.getDocument("c:\\p\\fourth.txvpck", false));
			Assert.Null(myHost.Manager.getDiagram(diagram));
			Assert.NotNull(myHost.Manager.getDocument("c:\\p\\fourth.txvpck", true));
		}
		[Fact]
		public void ASelectionOnTheDiagramReachesTheDocumentsListenersWithTheSelectedIds()
		{
			Entity a = myModel.createChildEntity("Class", null);
			ReferenceCollection diagram = NewDiagram("c:\\p\\sixth.txvpck", a);
			int id = diagram.FindReferenceForOrigin(a).getUniqueName().getID();
			IDiagramDocument doc = Open("c:\\p\\sixth.txvpck");
			IDiagramDrawing drawing = myHost.Manager.getDiagram(diagram);
			DiagramSelectionContext context = ((DiagramDocument)doc).SelectionContext;
			int heard = 0;
			doc.SelectionChanged += d => heard++;

			// nothing selected stands for the diagram itself
			Assert.Equal(new[] { diagram.getUniqueName().getID() }, Ids(context.SelectedElementIds));
			drawing.DiagramSelection.setSelection(id);

			Assert.Equal(1, heard);
			Assert.Equal(new[] { id }, Ids(context.SelectedElementIds));
			Assert.True(drawing.getDiagramElement(id).Selected);
		}

		[Fact]
		public void AClassTakenOffTheDiagramReachesTheLayoutAsRemovedWhileItStillHasItsParent()
		{
			Entity a = myModel.createChildEntity("Class", null);
			Entity b = myModel.createChildEntity("Class", null);
			ReferenceCollection diagram = NewDiagram("c:\\p\\seventh.txvpck", a, b);
			Reference rb = diagram.FindReferenceForOrigin(b);
			int id = rb.getUniqueName().getID();
			Open("c:\\p\\seventh.txvpck");
			IDiagramDrawing drawing = myHost.Manager.getDiagram(diagram);
			IDiagramElement node = drawing.getDiagramElement(id);
			List<object> parents = new List<object>();
			LayoutFactory.Changed = e => parents.AddRange(e.getEventItemsCollection().Cast<IDiagramEventItem>()
				.Where(i => i.DiagramElement == node && (i.Category & 16384) != 0).Select(i => (object)i.DiagramElement.Parent));
			try
			{
				myModel.getTransactionHelper().ExecuteBatchProcess(data => { rb.delete(); return null; });
			}
			finally
			{
				LayoutFactory.Changed = null;
			}

			Assert.Null(drawing.getDiagramElement(id));
			Assert.Equal(new object[] { drawing.RootDiagramNode }, parents);
		}

		[Fact]
		public void UntickingAProjectInModelSupportClosesItsOpenDiagramsButNotThoseOfASiblingWhoseFolderNameBeginsTheSame()
		{
			string q = Path.Combine(Path.GetTempPath(), "q"), own = Path.Combine(q, "ModelSupport_Q", "default.txvpck");
			string sibling = Path.Combine(q + "b", "ModelSupport_Qb", "default.txvpck");
			foreach (string file in new[] { own, sibling })
			{
				myHost.Provider.Store.Files[NewDiagram(file).getUniqueName().getUin()] = file;
				Open(file);
			}
			IIdeProject project = Mock.Of<IIdeProject>(p => p.Folder == q);

			// 002's RemoveProjectSupport(project, true), as Project > Model Support... with the project unticked sends it.
			myHost.Notifications.SendNotification(new NotificationEventArgs(EVENT_CATEGORY.ProjectSupport, SUPPORT_EVENTS.ProjectSupportRemoved, new SupportEventInfo(project, false)));

			myHost.Ide.Verify(i => i.CloseDiagram(own, SaveChanges.IDE_SAVE));
			myHost.Ide.Verify(i => i.CloseDiagram(sibling, It.IsAny<SaveChanges>()), Times.Never());
		}

		static int[] Ids(Elrevia.Together.OpenAPI3.Model.Enums.IIdCollection ids)
		{
			List<int> result = new List<int>();
			foreach (object id in ids)
				result.Add((int)id);
			return result.ToArray();
		}
	}
}
