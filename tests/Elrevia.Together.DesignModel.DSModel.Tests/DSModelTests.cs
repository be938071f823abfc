using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Elrevia.SCI.Impl;
using Elrevia.Together.Core.Project;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.DesignModel.DSModel.Impl;
using Elrevia.Together.DesignModel.DSModel.Impl.virtualfile;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.InternalAPI.Util.Persistence;
using Elrevia.Together.InternalAPI.Undo;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.OpenAPI3.Notify;
using Elrevia.Together.OpenAPI3.Resources;
using Moq;
using Xunit;

namespace Elrevia.Together.DesignModel.DSModel.Tests
{
	/// <summary>
	/// The services the design model looks up: one project whose model folder is a temporary
	/// folder, the notification dispatcher, the resource manager and the model.
	/// </summary>
	internal class TestServices : Elrevia.Together.OpenAPI3.ServiceProvider.ServiceProvider
	{
		private readonly Dictionary<Type, object> myServices = new Dictionary<Type, object>();
		internal readonly Mock<IIdeProjectGroup> SupportedGroup = new Mock<IIdeProjectGroup>();
		internal readonly IIdeProject Project;
		// One for the run: the file registry follows the first undo service it is given.
		internal static readonly Mock<IUndoService> Undo = new Mock<IUndoService>();
		// One for the run, as the model's listener subscribes once.
		internal static readonly Dispatcher Notifications = new Dispatcher();

		public TestServices(string modelFolder)
		{
			Mock<IIdeProject> project = new Mock<IIdeProject>();
			project.Setup(p => p.Name).Returns("P");
			project.Setup(p => p.ModelSupportPath).Returns(modelFolder);
			project.Setup(p => p.Folder).Returns(modelFolder);
			Mock<ITGProject> tgProject = new Mock<ITGProject>();
			tgProject.Setup(p => p.UMLVersion).Returns(UMLVersion.UML20);
			project.Setup(p => p.TGProject).Returns(tgProject.Object);

			Mock<IIdeProjectGroup> ideGroup = new Mock<IIdeProjectGroup>();
			ideGroup.Setup(g => g.GetProject("P")).Returns(project.Object);
			// The IDE renames a folder on disk.
			project.Setup(p => p.RenameFolder(It.IsAny<string>(), It.IsAny<string>()))
				.Callback<string, string>((folder, name) => Directory.Move(folder, Path.Combine(Path.GetDirectoryName(folder), name)));
			Project = project.Object;
			Mock<IIdeProjectGroup> supportedGroup = SupportedGroup;
			supportedGroup.Setup(g => g.ProjectEnumerator).Returns(() => new Mock<IIdeProjectEnumerator>().Object);

			Mock<IIdeProjectManager> manager = new Mock<IIdeProjectManager>();
			manager.Setup(m => m.IdeGroup).Returns(ideGroup.Object);
			manager.Setup(m => m.SupportedGroup).Returns(supportedGroup.Object);
			manager.Setup(m => m.GetLibrariesModelSupportFolderPath()).Returns(Path.Combine(modelFolder, "libraries") + Path.DirectorySeparatorChar);
			myServices[typeof(IIdeProjectManager)] = manager.Object;

			Mock<IResManager> resManager = new Mock<IResManager>();
			resManager.Setup(m => m.CoreResourceProvider()).Returns(new Mock<IResProvider>().Object);
			myServices[typeof(IResManager)] = resManager.Object;
			myServices[typeof(INotificationDispatcher)] = Notifications;
			myServices[typeof(IIdeService)] = new Mock<IIdeService>().Object;
			myServices[typeof(ITogetherConfigManager)] = new Mock<ITogetherConfigManager>().Object;
			myServices[typeof(IUndoService)] = Undo.Object;
			// The model, which holds nothing here unless a test gives it something.
			myServices[typeof(IModelAccessor)] = Mock.Of<IModelAccessor>(a => a.Instance == new Mock<Model>().Object);
		}

		internal void Add(Type serviceType, object service)
		{
			myServices[serviceType] = service;
		}

		public override object GetService(Type serviceType)
		{
			object service;
			return myServices.TryGetValue(serviceType, out service) ? service : null;
		}
	}

	/// <summary>
	/// Hands each notification to the listeners of its category; what a listener throws is not caught.
	/// </summary>
	internal class Dispatcher : INotificationDispatcher
	{
		private readonly List<KeyValuePair<EVENT_CATEGORY, INotificationListener>> myListeners = new List<KeyValuePair<EVENT_CATEGORY, INotificationListener>>();

		public void SubscribeToCategory(EVENT_CATEGORY category, INotificationListener listener)
		{
			UnsubscribeToCategory(category, listener.Id);
			myListeners.Add(new KeyValuePair<EVENT_CATEGORY, INotificationListener>(category, listener));
		}

		public void UnsubscribeToCategory(EVENT_CATEGORY category, INotificationListener listener)
		{
			UnsubscribeToCategory(category, listener.Id);
		}

		public void UnsubscribeToCategory(EVENT_CATEGORY category, string id)
		{
			myListeners.RemoveAll(l => l.Key == category && l.Value.Id == id);
		}

		public void SendNotification(NotificationEventArgs args)
		{
			foreach (KeyValuePair<EVENT_CATEGORY, INotificationListener> l in myListeners.ToList())
				if (l.Key == args.Category)
					l.Value.Notify(args);
		}
	}

	public class DSModelTests : IDisposable
	{
		private readonly string myFolder;
		private readonly TestServices myServices;
		// One for the run: each model made listens to the file registry's changes for good.
		private static DSModelImpl ourModel;

		public DSModelTests()
		{
			myFolder = Path.Combine(Path.GetTempPath(), "dsmodel-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(myFolder);
			myServices = new TestServices(myFolder);
			openModel();
		}

		public void Dispose()
		{
			Directory.Delete(myFolder, true);
		}

		/// <summary>
		/// A fresh model with nothing in memory, as after the projects were closed and opened again.
		/// </summary>
		private void openModel()
		{
			if (ourModel == null)
			{
				DSModelInitializer.Init();
				ourModel = (DSModelImpl)DesignModelAccess.Model;
			}
			ourModel.TotalReset();
		}

		private IDSPackage openProject()
		{
			return DesignModelAccess.Model.CreatePackage(null, "P", UniqueNameUtil.buildProjectPUIN("P", false), "P", false);
		}

		private static IDSElement childWithUid(IDSElement parent, string uid)
		{
			foreach (IDSElement child in parent.GetChildElements())
			{
				if (child.Uid == uid)
					return child;
			}
			return null;
		}

		private static ArrayList values(IDSElement element, string name)
		{
			ArrayList result = new ArrayList();
			foreach (IDSProperty property in element.GetProperties(name))
				result.Add(property.Value);
			return result;
		}

		[Fact]
		public void DiagramWithElementsAndPropertiesIsWrittenToItsFileAndReadBackEqual()
		{
			IDSPackage package = openProject();
			IDSDiagramElement node = package.CreateNode("Class", package);
			node.setProperty("$name", "Customer");
			node.setProperty("color", "red");
			node.addProperty("stereotype", "entity");
			node.addProperty("stereotype", "persistent");
			IDSDiagram diagram = DesignModelAccess.Model.CreateDiagram(package, null, "Main", "Class Diagram");
			IDSDiagramElement shown = diagram.CreateReference(diagram, null, node.Uid, DSUtils.ENTITY_TYPE_NODE);
			shown.setProperty("bounds", "10,20,100,50");
			string nodeUid = node.Uid;
			string diagramUid = diagram.Uid;

			DesignModelAccess.Model.SaveStorage(package);
			DesignModelAccess.Model.SaveStorage(diagram);
			Assert.False(DesignModelAccess.Model.IsDirty(diagram));
			Assert.True(File.Exists(Path.Combine(myFolder, "Main.txvcls")));

			openModel();
			package = openProject();
			IDSElement readNode = childWithUid(package, nodeUid);
			IDSDiagram readDiagram = childWithUid(package, diagramUid) as IDSDiagram;

			Assert.NotNull(readNode);
			Assert.Equal("Class", readNode.getProperty("$metaclass"));
			Assert.Equal("Customer", readNode.getProperty("$name"));
			Assert.Equal("red", readNode.getProperty("color"));
			Assert.Equal(new ArrayList { "entity", "persistent" }, values(readNode, "stereotype"));
			Assert.NotNull(readDiagram);
			Assert.Equal("Class Diagram", readDiagram.getProperty("$metaclass"));
			IDSDiagramElement readShown = Assert.Single(readDiagram.GetChildElements().Cast<IDSDiagramElement>());
			Assert.True(readShown.IsReference);
			Assert.Equal(nodeUid, readShown.OriginUid);
			Assert.Equal("10,20,100,50", readShown.getProperty("bounds"));
		}

		[Fact]
		public void AUml15DesignInterfaceIsReadBackAsAnInterface()
		{
			Mock.Get(myServices.Project.TGProject).Setup(p => p.UMLVersion).Returns(UMLVersion.UML15);
			IDSPackage package = openProject();
			// New > Design interface marks the design class so.
			IDSDiagramElement node = package.CreateNode("Class", package);
			node.setProperty("mod__interface", "True");
			DesignModelAccess.Model.SaveStorage(package);

			openModel();

			Assert.Equal("True", childWithUid(openProject(), node.Uid).getProperty("mod__interface"));
		}

		[Fact]
		public void ChangeIsRecordedAsDeltaAndAppliedToTheFile()
		{
			IDSPackage package = openProject();
			IDSDiagramElement node = package.CreateNode("Class", package);
			DesignModelAccess.Model.SaveStorage(package);
			DesignModelAccess.Model.FireChangeEvent();
			IFileChanges fileChanges = FileRegistry.Instance.StartSavingChanges();
			// The package file the load created is no new file of the command starting now, for its undo to delete.
			Assert.Empty(fileChanges.GetNewFiles());
			ArrayList created = new ArrayList();
			ArrayList changed = new ArrayList();
			DesignModelAccess.Model.Changed += delta => {
				foreach (string uin in delta.getCreatedElements()) created.Add(uin);
				foreach (string uin in delta.getChangedElements()) changed.Add(uin);
			};

			node.setProperty("color", "blue");
			IDSDiagramElement other = package.CreateNode("Class", package);
			string packageFile = package.GetDataFile();
			Assert.True(DesignModelAccess.Model.IsDirty(package));
			Assert.Contains(FileRegistry.Instance.getFileProxy(packageFile), fileChanges.GetModifiedFiles());
			// A file modified before a command starts (a diagram's first layout) is no change of it, for the
			// Synchronization run at each activation to file; its text now is what the command's undo puts back.
			Assert.Empty(FileRegistry.Instance.StartSavingChanges().GetModifiedFiles());
			Assert.Equal(FileRegistry.Instance.getFileProxy(packageFile).GetContent(), FileRegistry.Instance.GetOriginalContentForFile(packageFile));
			DesignModelAccess.Model.FireChangeEvent();

			Assert.Single(created);
			Assert.Contains(other.Uid, (string)created[0]);
			Assert.Contains(changed.Cast<string>(), uin => uin.Contains(node.Uid));

			DesignModelAccess.Model.SaveStorage(package);
			Assert.False(DesignModelAccess.Model.IsDirty(package));
			openModel();
			package = openProject();
			Assert.Equal("blue", childWithUid(package, node.Uid).getProperty("color"));
			Assert.NotNull(childWithUid(package, other.Uid));
		}

		[Fact]
		public void UndoOfADeleteBringsTheElementBackToTheDeltaAndLeavesItsStorageToBeSaved()
		{
			IDSPackage package = openProject();
			IDSDiagramElement node = package.CreateNode("Class", package);
			DesignModelAccess.Model.SaveStorage(package);
			FileProxy proxy = FileRegistry.Instance.getFileProxy(package.GetDataFile());
			string before = proxy.GetContent();
			node.Delete();
			DesignModelAccess.Model.SaveStorage(package);
			DesignModelAccess.Model.FireChangeEvent();
			ArrayList created = new ArrayList();
			DesignModelAccess.Model.Changed += delta => {
				foreach (string uin in delta.getCreatedElements()) created.Add(uin);
			};

			// The undo puts the file's text from before the Delete back.
			TestServices.Undo.Raise(u => u.OnUndoStarting += null, (object)null);
			proxy.SetContent(before);
			TestServices.Undo.Raise(u => u.OnUndoFinished += null, (object)null);
			DesignModelAccess.Model.FireChangeEvent();

			Assert.Contains(created.Cast<string>(), uin => uin.Contains(node.Uid));
			Assert.True(DesignModelAccess.Model.IsDirty(package));
		}

		[Fact]
		public void UndoOfTheFirstClassOfANewProjectPutsBackItsPackageFileAsItWas()
		{
			IDSPackage package = openProject();
			FileRegistry.Instance.StartSavingChanges();
			package.CreateNode("Class", package);
			DesignModelAccess.Model.SaveStorage(package);

			// The command's undo puts back the text from before it: the empty file the load made.
			Assert.Equal("", FileRegistry.Instance.GetOriginalContentForFile(package.GetDataFile()));
		}

		[Fact]
		public void UndoOfTheFirstCommandPutsBackANewFileAsTheLoadLeftIt()
		{
			// The load makes the file and writes it, then fills it (a project's diagram laid out).
			IDSPackage package = openProject();
			package.CreateNode("Class", package);
			DesignModelAccess.Model.SaveStorage(package);
			package.CreateNode("Class", package);
			DesignModelAccess.Model.SaveStorage(package);

			FileRegistry.Instance.StartSavingChanges();
			Assert.Equal(FileRegistry.Instance.getFileProxy(package.GetDataFile()).GetContent(), FileRegistry.Instance.GetOriginalContentForFile(package.GetDataFile()));
		}

		[Fact]
		public void ADiagramReadInACommandIsNoNewFileForItsUndoToDelete()
		{
			IDSPackage package = openProject();
			DesignModelAccess.Model.SaveStorage(DesignModelAccess.Model.CreateDiagram(package, null, "Main", "Class Diagram"));
			openModel();
			package = openProject();
			IFileChanges changes = FileRegistry.Instance.StartSavingChanges();

			// A command reads the package's diagrams (Rename namespace... visits the whole model).
			package.GetChildElements();

			Assert.Empty(changes.GetNewFiles());
		}

		[Fact]
		public void UndoOfTheFirstClassEmptiesThePackageAlsoWhenItsSavedTextWasCollected()
		{
			IDSPackage package = openProject();
			FileRegistry.Instance.StartSavingChanges();
			IDSDiagramElement node = package.CreateNode("Class", package);
			DesignModelAccess.Model.SaveStorage(package);
			GC.Collect();
			GC.WaitForPendingFinalizers();

			// The undo history keeps no text for the empty file: the undo puts back null.
			TestServices.Undo.Raise(u => u.OnUndoStarting += null, (object)null);
			FileRegistry.Instance.getFileProxy(package.GetDataFile()).SetContent(null);
			TestServices.Undo.Raise(u => u.OnUndoFinished += null, (object)null);

			Assert.Null(childWithUid(package, node.Uid));
		}

		[Fact]
		public void APackageMadeWithTheNameAnotherWasRenamedFromGetsItsFolderAndFile()
		{
			// The project is served, so the rename moves its folder through it.
			myServices.SupportedGroup.Setup(g => g.GetProject("P")).Returns(myServices.Project);
			IDSPackage project = openProject();
			string uid = UniqueNameUtil.buildPackagePUIN("P", "Namespace1", "src");
			IDSPackage renamed = DesignModelAccess.Model.CreatePackage(project, "Namespace1", uid, "P", false);
			renamed.Id = 1; // the model's id for it
			renamed.setProperty("$name", "UZoo");
			Assert.True(File.Exists(Path.Combine(myFolder, "UZoo", "default.txaPackage")));

			DesignModelAccess.Model.CreatePackage(project, "Namespace1", uid, "P", false);

			Assert.True(File.Exists(Path.Combine(myFolder, "Namespace1", "default.txaPackage")));
		}

		/// <summary>
		/// The project is served and holds the files included in it and not deleted or excluded from it.
		/// </summary>
		private IDSPackage openServedProject()
		{
			myServices.SupportedGroup.Setup(g => g.GetProject("P")).Returns(myServices.Project);
			myServices.SupportedGroup.Setup(g => g.ProjectEnumerator).Returns(() => {
				Mock<IIdeProjectEnumerator> projects = new Mock<IIdeProjectEnumerator>();
				projects.SetupSequence(e => e.MoveNext()).Returns(true).Returns(false);
				projects.Setup(e => e.Current).Returns(myServices.Project);
				return projects.Object;
			});
			HashSet<string> files = new HashSet<string>();
			Mock<IIdeProject> project = Mock.Get(myServices.Project);
			project.Setup(p => p.IncludeFile(It.IsAny<string>())).Callback<string>(f => files.Add(f));
			project.Setup(p => p.DeleteFile(It.IsAny<string>())).Callback<string>(f => files.Remove(f));
			project.Setup(p => p.ExcludeFolder(It.IsAny<string>())).Callback<string>(d => files.RemoveWhere(f => f.StartsWith(d)));
			project.Setup(p => p.Contains(It.IsAny<string>())).Returns<string>(files.Contains);
			return openProject();
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void UndoOfANewPackageTakesItOutOfTheModelAndRedoBringsItBackWithItsText(bool packageFileFirst)
		{
			IDSPackage project = openServedProject();
			IDSDiagram projectDiagram = DesignModelAccess.Model.CreateDiagram(project, null, "default", "Class Diagram");
			DesignModelAccess.Model.SaveStorage(projectDiagram);
			FileProxy projectView = FileRegistry.Instance.getFileProxy(projectDiagram.GetDataFile());
			string projectText = projectView.GetContent();
			FileRegistry.Instance.StartSavingChanges();
			IDSPackage package = DesignModelAccess.Model.CreatePackage(project, "package1", null, null, false);
			IDSDiagramElement node = package.CreateNode("Class", package);
			IDSDiagram diagram = DesignModelAccess.Model.CreateDiagram(package, null, "default", "Class Diagram");
			diagram.setProperty("$defaultDiagram", "True");
			DesignModelAccess.Model.SaveStorage(package);
			DesignModelAccess.Model.SaveStorage(diagram);
			projectDiagram.CreateReference(projectDiagram, null, package.Uid, DSUtils.ENTITY_TYPE_NODE);
			DesignModelAccess.Model.SaveStorage(projectDiagram);
			string projectRedoText = projectView.GetContent();
			FileProxy folder = FileRegistry.Instance.getDirectoryProxy(package.Path);
			FileProxy file = FileRegistry.Instance.getFileProxy(package.GetDataFile());
			FileProxy view = FileRegistry.Instance.getFileProxy(diagram.GetDataFile());
			string text = file.GetContent(), viewText = view.GetContent();

			// The undo deletes the package's new folder and files in either order, the redo makes them again with the text.
			TestServices.Undo.Raise(u => u.OnUndoStarting += null, (object)null);
			(packageFileFirst ? file : view).Delete();
			folder.Delete();
			(packageFileFirst ? view : file).Delete();
			projectView.SetContent(projectText);
			TestServices.Undo.Raise(u => u.OnUndoFinished += null, (object)null);
			Assert.Null(DesignModelAccess.Model.FindByUid(package.Uid));
			Assert.Null(childWithUid(project, package.Uid));

			TestServices.Undo.Raise(u => u.OnUndoStarting += null, (object)null);
			folder.Create();
			view.Create();
			view.SetContent(viewText);
			// The project's diagram is read again before the package's own file is back.
			projectView.SetContent(projectRedoText);
			file.Create();
			file.SetContent(text);
			TestServices.Undo.Raise(u => u.OnUndoFinished += null, (object)null);
			IDSElement back = DesignModelAccess.Model.FindByUid(package.Uid);
			Assert.NotNull(childWithUid(back, node.Uid));
			Assert.Equal("True", childWithUid(back, diagram.Uid).getProperty("$defaultDiagram"));
			Assert.Equal(package.Uid, ((IDSDiagramElement)Assert.Single(projectDiagram.GetChildElements())).OriginUid);
		}

		[Fact]
		public void RedoOfANewDiagramInAPackageBringsItBackWithItsText()
		{
			IDSPackage project = openServedProject();
			IDSPackage package = DesignModelAccess.Model.CreatePackage(project, "package1", null, null, false);
			DesignModelAccess.Model.SaveStorage(package);
			FileRegistry.Instance.StartSavingChanges();
			IDSDiagram diagram = DesignModelAccess.Model.CreateDiagram(package, null, "Usecase diagram", "Use Case Diagram");
			IDSDiagramElement actor = package.CreateNode("Actor", package);
			diagram.CreateReference(diagram, null, actor.Uid, DSUtils.ENTITY_TYPE_NODE);
			DesignModelAccess.Model.SaveStorage(package);
			DesignModelAccess.Model.SaveStorage(diagram);
			FileProxy view = FileRegistry.Instance.getFileProxy(diagram.GetDataFile());
			string viewText = view.GetContent();

			// The undo deletes the new diagram's file, the redo makes it again with the text.
			TestServices.Undo.Raise(u => u.OnUndoStarting += null, (object)null);
			view.Delete();
			TestServices.Undo.Raise(u => u.OnUndoFinished += null, (object)null);
			Assert.Null(DesignModelAccess.Model.FindByUid(diagram.Uid));
			DesignModelAccess.Model.FireChangeEvent();
			ArrayList created = new ArrayList();
			DesignModelAccess.Model.Changed += delta => {
				foreach (string uin in delta.getCreatedElements()) created.Add(uin);
			};

			TestServices.Undo.Raise(u => u.OnUndoStarting += null, (object)null);
			view.Create();
			view.SetContent(viewText);
			TestServices.Undo.Raise(u => u.OnUndoFinished += null, (object)null);
			DesignModelAccess.Model.FireChangeEvent();

			// Read back at once, told to the model view as a new diagram, and left to be saved.
			IDSStorage back = DesignModelAccess.Model.FindByUid(diagram.Uid) as IDSStorage;
			Assert.NotNull(back);
			Assert.Same(package, back.Parent);
			Assert.True(DesignModelAccess.Model.IsDirty(back));
			Assert.Equal(actor.Uid, ((IDSDiagramElement)Assert.Single(back.GetChildElements())).OriginUid);
			Assert.Contains(created.Cast<string>(), uin => uin.StartsWith(DSUtils.UinHelper.getUin(back)));
		}

		[Fact]
		public void RenamingADiagramToTheNameOfAnotherLeavesBothDiagramsAndTheirFiles()
		{
			IDSPackage project = openServedProject();
			IDSDiagram first = DesignModelAccess.Model.CreateDiagram(project, null, "first", "Class Diagram");
			first.Id = 1; // the model's id for it
			IDSDiagram second = DesignModelAccess.Model.CreateDiagram(project, null, "second", "Class Diagram");
			second.CreateReference(second, null, project.CreateNode("Class", project).Uid, DSUtils.ENTITY_TYPE_NODE);
			DesignModelAccess.Model.SaveStorage(first);
			DesignModelAccess.Model.SaveStorage(second);
			string firstFile = first.GetDataFile(), secondFile = second.GetDataFile();
			string secondText = FileRegistry.Instance.getFileProxy(secondFile).GetContent();
			Assert.True(File.Exists(secondFile));

			first.setProperty("$name", "second");

			Assert.Equal("first", first.getProperty("$name"));
			Assert.Equal(firstFile, first.GetDataFile());
			Assert.NotNull(FileRegistry.Instance.getFileProxy(firstFile));
			Assert.Equal(secondText, FileRegistry.Instance.getFileProxy(secondFile).GetContent());
		}

		[Fact]
		public void UndoOfAPackagesRenameLeavesThePackageToTheModelsRenameBack()
		{
			IDSPackage project = openServedProject();
			string uid = UniqueNameUtil.buildPackagePUIN("P", "Namespace1", "src");
			IDSPackage package = DesignModelAccess.Model.CreatePackage(project, "Namespace1", uid, "P", false);
			package.Id = 1; // the model's id for it
			FileProxy old = FileRegistry.Instance.getFileProxy(package.GetDataFile());
			string text = old.GetContent();
			FileRegistry.Instance.StartSavingChanges();
			package.setProperty("$name", "UZoo");

			// The undo deletes the renamed package's file and brings back the old folder's.
			FileProxy renamed = FileRegistry.Instance.getFileProxy(package.GetDataFile());
			undoStarting(renamed, old);
			renamed.Delete();
			old.Create();
			old.SetContent(text);
			TestServices.Undo.Raise(u => u.OnUndoFinished += null, (object)null);

			Assert.Same(package, DesignModelAccess.Model.FindByUid(package.Uid));
			Assert.Null(DesignModelAccess.Model.FindByUid(uid));
		}

		/// <summary>
		/// An undo or redo starts, and prepares its files before it puts any back, as the undo unit does.
		/// </summary>
		private static void undoStarting(params FileProxy[] files)
		{
			TestServices.Undo.Raise(u => u.OnUndoStarting += null, (object)null);
			foreach (FileProxy file in files)
				file.PrepareForUndo();
		}

		[Fact]
		public void UndoOfADesignPackagesRenameKeepsItsClassAndWritesItsDiagramsTextBack()
		{
			IDSPackage project = openServedProject();
			Mock.Get(myServices.Project).Setup(p => p.Language).Returns("design");
			IDSPackage package = DesignModelAccess.Model.CreatePackage(project, "package1", null, null, false);
			package.Id = 1;
			IDSDiagramElement rect = package.CreateNode("Class", package);
			IDSDiagram diagram = DesignModelAccess.Model.CreateDiagram(package, null, "default", "Class Diagram");
			DesignModelAccess.Model.SaveStorage(package);
			DesignModelAccess.Model.SaveStorage(diagram);
			string uid = package.Uid;
			FileProxy old = FileRegistry.Instance.getFileProxy(package.GetDataFile());
			FileProxy view = FileRegistry.Instance.getFileProxy(diagram.GetDataFile());
			string text = old.GetContent(), viewText = view.GetContent();
			FileRegistry.Instance.StartSavingChanges();
			package.setProperty("$name", "pkgA");
			ourModel.GetDelta().reset();   // the rename's model step

			// The undo deletes the renamed folder's files and makes the old ones again (the diagram's first, empty on disk) with their text.
			FileProxy renamed = FileRegistry.Instance.getFileProxy(package.GetDataFile());
			FileProxy renamedView = FileRegistry.Instance.getFileProxy(Path.Combine(myFolder, "pkgA", Path.GetFileName(view.FilePath)));
			undoStarting(renamed, renamedView, old, view);
			renamedView.Delete();
			renamed.Delete();
			view.Create();
			view.SetContent(viewText);
			old.Create();
			old.SetContent(text);
			TestServices.Undo.Raise(u => u.OnUndoFinished += null, (object)null);

			// The package is renamed back with its class: the model's step deletes no class, nor the links and shortcuts other packages hold to it.
			Assert.Same(package, DesignModelAccess.Model.FindByUid(uid));
			Assert.Same(rect, DesignModelAccess.Model.FindByUid(rect.Uid));
			Assert.DoesNotContain(ourModel.GetDelta().getDeletedElements().Cast<string>(), u => u.Contains(rect.Uid));
			Assert.Equal(viewText, File.ReadAllText(view.FilePath));
		}

		[Fact]
		public void UndoOfALaterDeleteInADesignPackagesRenamedFoldersBringsBothPackagesBack()
		{
			IDSPackage project = openServedProject();
			Mock.Get(myServices.Project).Setup(p => p.Language).Returns("design");
			IDSPackage package = DesignModelAccess.Model.CreatePackage(project, "package1", null, null, false);
			package.Id = 1;
			package.setProperty("$name", "pkgA");
			IDSPackage other = DesignModelAccess.Model.CreatePackage(project, "package1", null, null, false);
			other.Id = 2;
			DesignModelAccess.Model.SaveStorage(package);
			DesignModelAccess.Model.SaveStorage(other);
			FileProxy a = FileRegistry.Instance.getFileProxy(package.GetDataFile());
			FileProxy b = FileRegistry.Instance.getFileProxy(other.GetDataFile());
			string aText = a.GetContent(), bText = b.GetContent();
			FileRegistry.Instance.StartSavingChanges();
			package.Delete();
			other.Delete();

			undoStarting(a, b);
			a.Create();
			a.SetContent(aText);
			b.Create();
			b.SetContent(bText);
			TestServices.Undo.Raise(u => u.OnUndoFinished += null, (object)null);

			Assert.Equal("pkgA", DesignModelAccess.Model.FindByUid(package.Uid)?.getProperty("$name"));
			Assert.Equal("package1", DesignModelAccess.Model.FindByUid(other.Uid)?.getProperty("$name"));
		}

		[Fact]
		public void UndoAndRedoOfADesignPackagesRenameKeepItsSubpackagesClass()
		{
			IDSPackage project = openServedProject();
			Mock.Get(myServices.Project).Setup(p => p.Language).Returns("design");
			IDSPackage package = DesignModelAccess.Model.CreatePackage(project, "package1", null, null, false);
			package.Id = 1;
			IDSPackage sub = DesignModelAccess.Model.CreatePackage(package, "package2", null, null, false);
			sub.Id = 2;
			sub.setProperty("$name", "sub");   // as a new package is named
			IDSDiagramElement shape = sub.CreateNode("Class", sub);
			DesignModelAccess.Model.SaveStorage(package);
			DesignModelAccess.Model.SaveStorage(sub);
			FileProxy old = FileRegistry.Instance.getFileProxy(package.GetDataFile());
			FileProxy oldSub = FileRegistry.Instance.getFileProxy(sub.GetDataFile());
			string text = old.GetContent(), subText = oldSub.GetContent();
			FileRegistry.Instance.StartSavingChanges();
			package.setProperty("$name", "pkgA");
			FileProxy renamed = FileRegistry.Instance.getFileProxy(package.GetDataFile());
			FileProxy renamedSub = FileRegistry.Instance.getFileProxy(sub.GetDataFile());
			string renamedText = renamed.GetContent(), renamedSubText = renamedSub.GetContent();

			undoStarting(renamed, renamedSub, old, oldSub);
			renamedSub.Delete();
			renamed.Delete();
			old.Create();
			old.SetContent(text);
			oldSub.Create();
			oldSub.SetContent(subText);
			TestServices.Undo.Raise(u => u.OnUndoFinished += null, (object)null);
			// The redo deletes the old folder's files and makes the renamed ones again.
			undoStarting(old, oldSub, renamed, renamedSub);
			oldSub.Delete();
			old.Delete();
			renamed.Create();
			renamed.SetContent(renamedText);
			renamedSub.Create();
			renamedSub.SetContent(renamedSubText);
			TestServices.Undo.Raise(u => u.OnUndoFinished += null, (object)null);

			Assert.Same(shape, DesignModelAccess.Model.FindByUid(shape.Uid));
		}

		[Fact]
		public void UndoOfALaterCommandInAUnitsRenamedFolderTakesItsDiagramOut()
		{
			IDSPackage project = openServedProject();
			IDSPackage package = DesignModelAccess.Model.CreatePackage(project, "Kinds", UniqueNameUtil.buildPackagePUIN("P", "Kinds", "src"), "P", false);
			package.Id = 1;
			FileRegistry.Instance.StartSavingChanges();
			package.setProperty("$name", "Kinds2");
			// A new diagram in the renamed folder, a command of its own.
			FileRegistry.Instance.StartSavingChanges();
			IDSDiagram diagram = DesignModelAccess.Model.CreateDiagram(package, null, "Usecase diagram", "Use Case Diagram");
			DesignModelAccess.Model.SaveStorage(diagram);
			FileProxy view = FileRegistry.Instance.getFileProxy(diagram.GetDataFile());

			undoStarting(view);
			view.Delete();
			TestServices.Undo.Raise(u => u.OnUndoFinished += null, (object)null);

			Assert.Null(DesignModelAccess.Model.FindByUid(diagram.Uid));
		}

		[Fact]
		public void RedoOfAUnitsRenameAfterItsUndoLeavesThePackageToTheModelsRename()
		{
			IDSPackage project = openServedProject();
			string uid = UniqueNameUtil.buildPackagePUIN("P", "Calc", "src");
			IDSPackage package = DesignModelAccess.Model.CreatePackage(project, "Calc", uid, "P", false);
			package.Id = 1;
			FileProxy old = FileRegistry.Instance.getFileProxy(package.GetDataFile());
			string text = old.GetContent();
			FileRegistry.Instance.StartSavingChanges();
			package.setProperty("$name", "Calc3");
			FileProxy renamed = FileRegistry.Instance.getFileProxy(package.GetDataFile());
			string renamedText = renamed.GetContent();

			// The undo puts the old folder's file back; the source model makes its package again.
			undoStarting(renamed, old);
			renamed.Delete();
			old.Create();
			old.SetContent(text);
			IDSPackage back = DesignModelAccess.Model.CreatePackage(project, "Calc", uid, "P", false);
			TestServices.Undo.Raise(u => u.OnUndoFinished += null, (object)null);
			// The redo deletes it again and brings the renamed one's back.
			undoStarting(old, renamed);
			old.Delete();
			renamed.Create();
			renamed.SetContent(renamedText);
			TestServices.Undo.Raise(u => u.OnUndoFinished += null, (object)null);

			Assert.Same(back, DesignModelAccess.Model.FindByUid(uid));
		}

		[Fact]
		public void UndoOfAUnitsRenameWritesItsDiagramsTextBackToTheFile()
		{
			IDSPackage project = openServedProject();
			IDSPackage package = DesignModelAccess.Model.CreatePackage(project, "Kinds", UniqueNameUtil.buildPackagePUIN("P", "Kinds", "src"), "P", false);
			package.Id = 1;
			IDSDiagram diagram = DesignModelAccess.Model.CreateDiagram(package, null, "default", "Class Diagram");
			DesignModelAccess.Model.SaveStorage(diagram);
			FileProxy old = FileRegistry.Instance.getFileProxy(diagram.GetDataFile());
			string text = old.GetContent();
			FileRegistry.Instance.StartSavingChanges();
			package.setProperty("$name", "Kinds2");

			// The undo deletes the renamed diagram's file and makes the old one again (empty on disk) with its text.
			FileProxy renamed = FileRegistry.Instance.getFileProxy(Path.Combine(myFolder, "Kinds2", Path.GetFileName(old.FilePath)));
			undoStarting(renamed, old);
			renamed.Delete();
			old.Create();
			old.SetContent(text);
			TestServices.Undo.Raise(u => u.OnUndoFinished += null, (object)null);

			Assert.Equal(text, File.ReadAllText(old.FilePath));
		}

		[Fact]
		public void UndoOfAPackagesDeleteWritesItsDiagramsTextBackToTheFile()
		{
			IDSPackage project = openServedProject();
			IDSPackage package = DesignModelAccess.Model.CreatePackage(project, "package1", null, null, false);
			package.CreateNode("Class", package);
			IDSDiagram diagram = DesignModelAccess.Model.CreateDiagram(package, null, "default", "Class Diagram");
			diagram.setProperty("$defaultDiagram", "True");
			IDSDiagram projectDiagram = DesignModelAccess.Model.CreateDiagram(project, null, "default", "Class Diagram");
			DesignModelAccess.Model.SaveStorage(package);
			DesignModelAccess.Model.SaveStorage(diagram);
			FileProxy folder = FileRegistry.Instance.getDirectoryProxy(package.Path);
			FileProxy file = FileRegistry.Instance.getFileProxy(package.GetDataFile());
			FileProxy view = FileRegistry.Instance.getFileProxy(diagram.GetDataFile());
			string text = file.GetContent(), viewText = view.GetContent();
			FileRegistry.Instance.StartSavingChanges();
			package.Delete();

			// The undo makes the diagram's file again (empty on disk) with its text before the package's file and folder.
			undoStarting(view, file, folder);
			view.Create();
			view.SetContent(viewText);
			file.Create();
			file.SetContent(text);
			folder.Create();
			TestServices.Undo.Raise(u => u.OnUndoFinished += null, (object)null);

			Assert.Equal(viewText, File.ReadAllText(view.FilePath));
			// and reads it as the package's default diagram: a shortcut to the package saved then (the undo's model step) names the diagram
			projectDiagram.CreateReference(projectDiagram, null, package.Uid, DSUtils.ENTITY_TYPE_NODE);
			DesignModelAccess.Model.SaveStorage(projectDiagram);
			Assert.Contains("design:view:::" + diagram.Uid, File.ReadAllText(projectDiagram.GetDataFile()));
		}

		[Fact]
		public void UndoOfAUnitsRenameKeepsTheProjectsShortcutToItsDiagram()
		{
			IDSPackage project = openServedProject();
			IDSPackage package = DesignModelAccess.Model.CreatePackage(project, "Kinds", UniqueNameUtil.buildPackagePUIN("P", "Kinds", "src"), "P", false);
			package.Id = 1;
			IDSDiagram diagram = DesignModelAccess.Model.CreateDiagram(package, null, "default", "Class Diagram");
			diagram.setProperty("$defaultDiagram", "True");
			DesignModelAccess.Model.SaveStorage(diagram);
			IDSDiagram projectDiagram = DesignModelAccess.Model.CreateDiagram(project, null, "default", "Class Diagram");
			projectDiagram.CreateReference(projectDiagram, null, diagram.Uid, DSUtils.ENTITY_TYPE_VIEW);
			DesignModelAccess.Model.SaveStorage(projectDiagram);
			FileProxy old = FileRegistry.Instance.getFileProxy(diagram.GetDataFile());
			FileProxy shortcuts = FileRegistry.Instance.getFileProxy(projectDiagram.GetDataFile());
			string shortcutsText = shortcuts.GetContent();
			FileRegistry.Instance.StartSavingChanges();
			package.setProperty("$name", "Kinds2");
			DesignModelAccess.Model.SaveStorage(projectDiagram);

			// The undo puts the project's diagram back while the renamed package stands; its step then deletes that package.
			FileProxy renamed = FileRegistry.Instance.getFileProxy(Path.Combine(myFolder, "Kinds2", Path.GetFileName(old.FilePath)));
			undoStarting(renamed, old, shortcuts);
			shortcuts.SetContent(shortcutsText);
			package.Delete();
			DesignModelAccess.Model.SaveStorage(projectDiagram);
			TestServices.Undo.Raise(u => u.OnUndoFinished += null, (object)null);

			Assert.Contains("design:view:::" + diagram.Uid, File.ReadAllText(projectDiagram.GetDataFile()));
		}

		[Fact]
		public void UndoOfAUnitsRenameWritesNoFileTheStepKnewOnlyInTheRegistry()
		{
			IDSPackage project = openServedProject();
			IDSPackage package = DesignModelAccess.Model.CreatePackage(project, "Kinds", UniqueNameUtil.buildPackagePUIN("P", "Kinds", "src"), "P", false);
			package.Id = 1;
			FileRegistry.Instance.StartSavingChanges();
			package.setProperty("$name", "Kinds2");
			FileProxy renamed = FileRegistry.Instance.getFileProxy(package.GetDataFile());
			FileProxy settings = FileRegistry.Instance.createFileProxy(Path.Combine(myFolder, "Kinds", "default_diagram.tvsconfig"));
			FileProxy unsaved = FileRegistry.Instance.createFileProxy(Path.Combine(myFolder, "Kinds", "diagram1_diagram.tvsconfig"));

			// The undo makes the view settings file that moved with the folder again (empty on disk) with its text,
			// and puts back the text of one that was never on disk.
			undoStarting(renamed, settings, unsaved);
			renamed.Delete();
			settings.Create();
			settings.SetContent("<TgConfig />");
			unsaved.SetContent("<TgConfig />");
			TestServices.Undo.Raise(u => u.OnUndoFinished += null, (object)null);

			Assert.Equal("<TgConfig />", File.ReadAllText(settings.FilePath));
			Assert.False(File.Exists(unsaved.FilePath));
		}

		[Fact]
		public void AFileAnUndoPutsBackJoinsTheProjectOnlyIfItIsAModelSupportFile()
		{
			openServedProject();
			FileProxy diagram = FileRegistry.Instance.createFileProxy(Path.Combine(myFolder, "Kinds", "default.txvpck"));
			FileProxy settings = FileRegistry.Instance.createFileProxy(Path.Combine(myFolder, "Kinds", "default_diagram.tvsconfig"));

			// The undo makes the old folder's files again with their text.
			undoStarting(diagram, settings);
			foreach (FileProxy file in new[] { diagram, settings })
			{
				file.Create();
				file.SetContent("<x/>");
			}
			TestServices.Undo.Raise(u => u.OnUndoFinished += null, (object)null);

			Assert.True(myServices.Project.Contains(diagram.FilePath));
			Assert.False(myServices.Project.Contains(settings.FilePath));
		}

		/// <summary>
		/// A unit's package (Kinds) renamed to Kinds2 while the model, as served, keeps its diagram (id 2) under
		/// its uin; the class's reference follows the rename in the diagram read again from the moved folder.
		/// </summary>
		private IDSDiagram renamedUnitsDiagram(Mock<Model> model)
		{
			IDSPackage project = openServedProject();
			IDSPackage package = DesignModelAccess.Model.CreatePackage(project, "Kinds", UniqueNameUtil.buildPackagePUIN("P", "Kinds", "src"), "P", false);
			package.Id = 1;
			IDSDiagram diagram = DesignModelAccess.Model.CreateDiagram(package, null, "default", "Class Diagram");
			diagram.setProperty("$defaultDiagram", "True");
			diagram.Id = 2; // the model's id for it
			DesignModelAccess.Model.SaveStorage(diagram);
			Mock<ReferenceCollection> view = new Mock<ReferenceCollection> { DefaultValue = DefaultValue.Mock };
			view.Setup(v => v.getUniqueName().getID()).Returns(2);
			model.Setup(m => m.findElement(2)).Returns(view.Object);
			model.Setup(m => m.findElement(DSUtils.UinHelper.getUin(diagram))).Returns(view.Object);
			myServices.Add(typeof(IModelAccessor), Mock.Of<IModelAccessor>(a => a.Instance == model.Object));
			package.setProperty("$name", "Kinds2");
			// The class's reference follows the rename in the diagram read from the moved folder.
			IDSDiagram moved = (IDSDiagram)DesignModelAccess.Model.FindByUid(diagram.Uid);
			moved.CreateReference(moved, null, "delphi:e_class:src:P:Kinds2.TKind", DSUtils.ENTITY_TYPE_NODE);
			return moved;
		}

		[Fact]
		public void TheDiagramTabsOwnSaveAfterAUnitsRenameWritesItsDiagramReadAgainFromTheMovedFolder()
		{
			IDSDiagram moved = renamedUnitsDiagram(new Mock<Model> { DefaultValue = DefaultValue.Mock });
			// File > Save on the diagram's tab saves by the id its document has from the model.
			DesignModelAccess.Model.SaveStorageFile(2);

			Assert.Contains("Kinds2.TKind", File.ReadAllText(moved.GetDataFile()));
		}

		/// <summary>
		/// Rename class... TFoo to tfoo2 with the diagram read and the link's reference bound to the model: a link's
		/// UIN ends with its target's qualified name, with no project, and the class's members have their own kinds.
		/// </summary>
		[Fact]
		public void AClassesRenameRewritesTheTargetPartOfALinkToItAndItsMembersReferences()
		{
			IDSPackage project = openProject();
			IDSDiagram diagram = DesignModelAccess.Model.CreateDiagram(project, null, "default", "Class Diagram");
			IDSDiagramElement bar = diagram.CreateReference(diagram, null, "delphi:e_class:src:P:Counters.TBar", DSUtils.ENTITY_TYPE_NODE);
			IDSDiagramElement link = diagram.CreateReference(bar, null, "delphi:l_gnt:src:P:Counters.TBar:Counters.TFoo", DSUtils.ENTITY_TYPE_LINK);
			link.Id = 1; // the model's id for it
			IDSDiagramElement foo = diagram.CreateReference(diagram, null, "delphi:e_class:src:P:Counters.TFoo", DSUtils.ENTITY_TYPE_NODE);
			IDSDiagramElement tick = diagram.CreateReference(foo, null, "delphi:e_method:src:P:Counters.TFoo.Tick()", DSUtils.ENTITY_TYPE_NODE);
			DesignModelAccess.Model.SaveStorage(diagram);

			DSUtils.ReplaceReferences("delphi:e_class:src:P:Counters.TFoo", "delphi:e_class:src:P:Counters.tfoo2");

			Assert.Equal("delphi:l_gnt:src:P:Counters.TBar:Counters.tfoo2", link.OriginUid);
			Assert.Equal("delphi:e_method:src:P:Counters.tfoo2.Tick()", tick.OriginUid);
		}

		/// <summary>
		/// Rename namespace... Counters to Tally with another diagram saved and not read since the start: its
		/// shortcut to a class of the unit and its link to that class are rewritten in its file.
		/// </summary>
		[Fact]
		public void ANamespacesRenameRewritesTheReferencesOfADiagramNotRead()
		{
			IDSPackage project = openProject();
			IDSDiagram diagram = DesignModelAccess.Model.CreateDiagram(project, null, "default", "Class Diagram");
			IDSDiagramElement baz = diagram.CreateReference(diagram, null, "delphi:e_class:src:P:Users.TBaz", DSUtils.ENTITY_TYPE_NODE);
			diagram.CreateReference(baz, null, "delphi:l_gnt:src:P:Users.TBaz:Counters.TFoo", DSUtils.ENTITY_TYPE_LINK);
			diagram.CreateReference(diagram, null, "delphi:e_class:src:P:Counters.TFoo", DSUtils.ENTITY_TYPE_NODE);
			DesignModelAccess.Model.SaveStorage(diagram);
			string file = diagram.GetDataFile();
			openModel();
			openProject();

			DSUtils.ReplaceReferences(UniqueNameUtil.buildPackagePUIN("P", "Counters", "src"), UniqueNameUtil.buildPackagePUIN("P", "Tally", "src"));

			string text = File.ReadAllText(file);
			Assert.Contains("\"delphi:l_gnt:src:P:Users.TBaz:Tally.TFoo\"", text);
			Assert.Contains("\"delphi:e_class:src:P:Tally.TFoo\"", text);
		}

		/// <summary>
		/// Rename class... TDog to TPup with its unit's diagram saved and not read since the start: the generalization
		/// from the class names it as its source part, after the project, and is rewritten in the file with it.
		/// </summary>
		[Fact]
		public void AClassesRenameRewritesTheSourcePartOfALinkFromItInADiagramNotRead()
		{
			IDSPackage project = openProject();
			IDSDiagram diagram = DesignModelAccess.Model.CreateDiagram(project, null, "default", "Class Diagram");
			IDSDiagramElement dog = diagram.CreateReference(diagram, null, "delphi:e_class:src:P:uZoo.TDog", DSUtils.ENTITY_TYPE_NODE);
			diagram.CreateReference(dog, null, "delphi:l_gnt:src:P:uZoo.TDog:uZoo.TAnimal", DSUtils.ENTITY_TYPE_LINK);
			DesignModelAccess.Model.SaveStorage(diagram);
			string file = diagram.GetDataFile();
			openModel();
			openProject();

			DSUtils.ReplaceReferences("delphi:e_class:src:P:uZoo.TDog", "delphi:e_class:src:P:uZoo.TPup");

			Assert.Contains("\"delphi:l_gnt:src:P:uZoo.TPup:uZoo.TAnimal\"", File.ReadAllText(file));
		}

		/// <summary>
		/// Rename class... TFoo to tfoo2 with another diagram that the model view's browsing read and no tab shows:
		/// its references are rewritten in memory, and its file is written with them.
		/// </summary>
		[Fact]
		public void AClassesRenameWritesTheReferencesOfADiagramReadAndNotOpen()
		{
			IDSPackage project = openProject();
			IDSDiagram diagram = DesignModelAccess.Model.CreateDiagram(project, null, "default", "Class Diagram");
			IDSDiagramElement baz = diagram.CreateReference(diagram, null, "delphi:e_class:src:P:Users.TBaz", DSUtils.ENTITY_TYPE_NODE);
			diagram.CreateReference(baz, null, "delphi:l_gnt:src:P:Users.TBaz:Counters.TFoo", DSUtils.ENTITY_TYPE_LINK);
			DesignModelAccess.Model.SaveStorage(diagram);
			openModel();
			childWithUid(openProject(), diagram.Uid);

			DSUtils.ReplaceReferences("delphi:e_class:src:P:Counters.TFoo", "delphi:e_class:src:P:Counters.tfoo2");

			Assert.Contains("\"delphi:l_gnt:src:P:Users.TBaz:Counters.tfoo2\"", File.ReadAllText(diagram.GetDataFile()));
		}

		/// <summary>
		/// Rename class... TFoo to tfoo2 in P of a group whose project Q holds the same units: the link of Q's diagram to
		/// Q's TFoo keeps its name.
		/// </summary>
		[Fact]
		public void AClassesRenameLeavesTheLinksOfAnotherProjectsDiagram()
		{
			string folder = Path.Combine(myFolder, "Q");
			Mock.Get(((IIdeProjectManager)myServices.GetService(typeof(IIdeProjectManager))).IdeGroup)
				.Setup(g => g.GetProject("Q")).Returns(Mock.Of<IIdeProject>(p => p.Name == "Q" && p.ModelSupportPath == folder && p.Folder == folder));
			openProject();
			IDSPackage other = DesignModelAccess.Model.CreatePackage(null, "Q", UniqueNameUtil.buildProjectPUIN("Q", false), "Q", false);
			IDSDiagram diagram = DesignModelAccess.Model.CreateDiagram(other, null, "default", "Class Diagram");
			IDSDiagramElement baz = diagram.CreateReference(diagram, null, "delphi:e_class:src:Q:Users.TBaz", DSUtils.ENTITY_TYPE_NODE);
			IDSDiagramElement link = diagram.CreateReference(baz, null, "delphi:l_gnt:src:Q:Users.TBaz:Counters.TFoo", DSUtils.ENTITY_TYPE_LINK);
			DesignModelAccess.Model.SaveStorage(diagram);

			DSUtils.ReplaceReferences("delphi:e_class:src:P:Counters.TFoo", "delphi:e_class:src:P:Counters.tfoo2");

			Assert.Equal("delphi:l_gnt:src:Q:Users.TBaz:Counters.TFoo", link.OriginUid);
		}

		/// <summary>
		/// Save All after a rename that wrote a diagram open in a tab and then marked it changed again with the same
		/// references: its file holds its text, and it is no longer marked modified.
		/// </summary>
		[Fact]
		public void SaveAllClearsTheModifiedMarkOfADiagramWhoseFileHoldsItsText()
		{
			IDSPackage project = openProject();
			IDSDiagram diagram = DesignModelAccess.Model.CreateDiagram(project, null, "default", "Class Diagram");
			IDSDiagramElement baz = diagram.CreateReference(diagram, null, "delphi:e_class:src:P:Users.TBaz", DSUtils.ENTITY_TYPE_NODE);
			DesignModelAccess.Model.SaveStorage(diagram);
			DSUtils.PutElementToChanged(baz);

			DesignModelAccess.Model.SaveStorageFile(diagram);

			Assert.False(DesignModelAccess.Model.IsDirty(diagram));
		}

		[Fact]
		public void ReloadingAProjectKeepsItsDiagramFiles()
		{
			// The core's project manager, the project open in the IDE; the model's synchronization deletes the elements
			// of a project without support, whose delete performers delete their diagrams.
			ProjectManager manager = new ProjectManager();
			myServices.Add(typeof(IIdeProjectManager), manager);
			Mock<IIdeService> ide = new Mock<IIdeService> { DefaultValue = DefaultValue.Mock };
			ide.Setup(i => i.SolutionSpecific.CanBeSupportAdded(myServices.Project)).Returns(true);
			ide.Setup(i => i.GetSolutionFolder()).Returns(myFolder);
			myServices.Add(typeof(IIdeService), ide.Object);
			Mock.Get(myServices.Project).Setup(p => p.FullName).Returns(Path.Combine(myFolder, "P.dproj"));
			SciModelImpl.Init();
			IDSDiagram diagram = null;
			Mock<Model> model = new Mock<Model>();
			model.Setup(m => m.synchronizeExternalChanges()).Callback(() => {
				if (diagram != null && !manager.IsSupported("P"))
					diagram.Delete();
			});
			myServices.Add(typeof(IModelAccessor), Mock.Of<IModelAccessor>(a => a.Instance == model.Object));
			manager.ProjectAdded(myServices.Project);
			manager.AddProjectSupport(myServices.Project);
			IDSPackage project = (IDSPackage)DesignModelAccess.Model.FindByUid(UniqueNameUtil.buildProjectPUIN("P", false));
			diagram = DesignModelAccess.Model.CreateDiagram(project, null, "default", "Class Diagram");
			diagram.setProperty("$defaultDiagram", "True");
			DesignModelAccess.Model.SaveStorage(diagram);
			string file = diagram.GetDataFile(), text = File.ReadAllText(file);

			// The model view's Reload on the project.
			manager.ReloadProject(myServices.Project);

			Assert.Equal(text, File.ReadAllText(file));
			project = (IDSPackage)DesignModelAccess.Model.FindByUid(UniqueNameUtil.buildProjectPUIN("P", false));
			Assert.NotNull(childWithUid(project, diagram.Uid));
			Assert.False(ourModel.DeleteDisabled);
		}

		[Fact]
		public void AUnitsRenameHasTheModelReadItsDiagramsReferencesAgainFromTheMovedFolder()
		{
			Mock<Model> model = new Mock<Model> { DefaultValue = DefaultValue.Mock };
			renamedUnitsDiagram(model);

			// The references the model read before the rename are of the diagram that went: it reads them anew.
			Mock.Get((ReferenceCollection)model.Object.findElement(2)).Verify(v => v.Unload(), Times.Once());
		}

		[Fact]
		public void ReloadingOneOfTwoProjectsFindsItsPackageAgain()
		{
			// The core's project manager with two projects supported, as in a project group.
			ProjectManager manager = new ProjectManager();
			myServices.Add(typeof(IIdeProjectManager), manager);
			Mock<IIdeService> ide = new Mock<IIdeService> { DefaultValue = DefaultValue.Mock };
			ide.Setup(i => i.SolutionSpecific.CanBeSupportAdded(It.IsAny<IIdeProject>())).Returns(true);
			ide.Setup(i => i.GetSolutionFolder()).Returns(myFolder);
			myServices.Add(typeof(IIdeService), ide.Object);
			Mock.Get(myServices.Project).Setup(p => p.FullName).Returns(Path.Combine(myFolder, "P.dproj"));
			string folder = Path.Combine(myFolder, "Q");
			IIdeProject other = Mock.Of<IIdeProject>(p => p.Name == "Q" && p.FullName == Path.Combine(folder, "Q.dproj") && p.Folder == folder && p.ModelSupportPath == folder);
			SciModelImpl.Init();
			myServices.Add(typeof(IModelAccessor), Mock.Of<IModelAccessor>(a => a.Instance == new Mock<Model>().Object));
			manager.ProjectAdded(myServices.Project);
			manager.ProjectAdded(other);
			manager.AddProjectSupport(myServices.Project);
			manager.AddProjectSupport(other);
			IDSElement project = DesignModelAccess.Model.FindByUid(UniqueNameUtil.buildProjectPUIN("P", false));

			// The model view's Reload on one of them.
			manager.ReloadProject(myServices.Project);

			IDSElement reloaded = DesignModelAccess.Model.FindByUid(UniqueNameUtil.buildProjectPUIN("P", false));
			Assert.NotNull(reloaded);
			Assert.NotSame(project, reloaded);
		}

		[Fact]
		public void APackageMadeInTheProjectIsAmongItsChildren()
		{
			IDSPackage project = openProject();

			IDSPackage package = DesignModelAccess.Model.CreatePackage(project, "package1", null, null, false);

			// The next command re-reads the project's children and deletes a package they do not hold.
			Assert.Same(package, childWithUid(project, package.Uid));
		}

		[Fact]
		public void MissingPackageFileIsCreatedEmpty()
		{
			string packageFile = Path.Combine(myFolder, "default.txaPackage");
			Assert.False(File.Exists(packageFile));

			IDSPackage package = openProject();

			Assert.True(File.Exists(packageFile));
			Assert.Equal(packageFile, package.GetDataFile());
			Assert.Empty(package.GetChildElements());
			Assert.Null(DesignModelAccess.Model.GetDiagramUin(Path.Combine(myFolder, "Gone.txvcls")));
		}

		[Fact]
		public void MalformedFilesAreReadAsEmptyAndSkipped()
		{
			File.WriteAllText(Path.Combine(myFolder, "default.txaPackage"), "<nodeSet version=\"1.0\"><node uin=\"a_n\"");
			File.WriteAllText(Path.Combine(myFolder, "Broken.txvcls"), "this is no diagram");

			IDSPackage package = openProject();

			Assert.Empty(package.GetChildElements());
			Assert.Null(DesignModelAccess.Model.FindByUid("a_n"));
		}
	}
}
