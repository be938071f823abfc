using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.OpenAPI3.Commands;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.Notify;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.SCI;
using Elrevia.Together.OpenAPI3.ServiceProvider;
using Moq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Elrevia.Together.ModelBasics.Tests
{
	// Does the core's part (002) and the IDE's, no more: a service provider filled from the
	// [assembly: TogetherService] lines, one supported design project "P" whose model folder is a temporary
	// folder, the plugins named by [assembly: TogetherPlugin] (the design model and the model basics)
	// preloaded and loaded, then the notifications the core sends when the project gets model support.
	public class ModelHost : ServiceProvider, IDisposable
	{
		readonly Dictionary<Type, object> myServices = new Dictionary<Type, object>();
		public readonly Dispatcher Notifications = new Dispatcher();
		public readonly string Folder = Path.Combine(Path.GetTempPath(), "modelbasics-" + Guid.NewGuid().ToString("N"));

		public ModelHost() : this(new string[0])
		{
		}

		// more: further parts whose plugins load with the design model and the model basics
		protected ModelHost(params string[] more)
		{
			Directory.CreateDirectory(Folder);
			myServices[typeof(INotificationDispatcher)] = Notifications;
			myServices[typeof(IExtensionProviderManager)] = new Extensions(Notifications);
			myServices[typeof(ICommandProcessor)] = new Commands();
			myServices[typeof(IIdeProjectManager)] = ProjectManager();
			Mock<IResManager> resManager = new Mock<IResManager> { DefaultValue = DefaultValue.Mock };
			resManager.Setup(m => m.CoreResourceProvider()).Returns(new Mock<IResProvider>().Object);
			myServices[typeof(IResManager)] = resManager.Object;
			myServices[typeof(IIdeService)] = new Mock<IIdeService>().Object;
			myServices[typeof(ITogetherConfigManager)] = new Mock<ITogetherConfigManager>().Object;
			foreach (TogetherServiceAttribute service in Assembly.Load("Elrevia.Together.Model3").GetCustomAttributes(typeof(TogetherServiceAttribute), false))
			{
				object implementer = Activator.CreateInstance(service.Description.ImplementerType);
				foreach (Type t in service.Interfaces)
					myServices[t] = implementer;
			}

			// The language module's part: the metaclasses of the design elements.
			ModelExtensionProvider metadata = new ModelExtensionProvider("Test");
			metadata.addMetaData(new ProjectData());
			metadata.addMetaData(new PackageData());
			metadata.addMetaData(new ClassDiagramData());
			metadata.addMetaData(new DependencyData());
			ExtensionManagerAccess.Manager.Load(metadata);
			// The code model's part (037): a design project has no code.
			SciHelperAccess.SciHelper = new Mock<SciHelper>().Object;

			List<TogetherPlugin> plugins = new List<TogetherPlugin>();
			foreach (string name in new List<string> { "Elrevia.Together.DesignModel.DSModel", "Elrevia.Together.ModelBasics" }.Concat(more))
				foreach (TogetherPluginAttribute plugin in Assembly.Load(name).GetCustomAttributes(typeof(TogetherPluginAttribute), false))
					plugins.Add((TogetherPlugin)Activator.CreateInstance(plugin.Plugin));
			foreach (TogetherPlugin plugin in plugins)
				plugin.OnPreload();
			foreach (TogetherPlugin plugin in plugins)
				plugin.OnLoad();

			Send(EVENT_CATEGORY.PLUGIN, PLUGIN_EVENTS.PLUGIN_LOADED);
			Send(EVENT_CATEGORY.ProjectSupport, SUPPORT_EVENTS.SupportAdded);
			Send(EVENT_CATEGORY.ModelEvents, MODEL_EVENTS.InitializePersistence);
			Send(EVENT_CATEGORY.ModelEvents, MODEL_EVENTS.PersistenceInitialized);
		}

		// the project's UML version (its profile)
		protected virtual UMLVersion Version { get { return UMLVersion.UML20; } }

		// further projects of the group, after "P"
		protected virtual IIdeProject[] MoreProjects() { return new IIdeProject[0]; }

		IIdeProjectManager ProjectManager()
		{
			Mock<IIdeProject> project = new Mock<IIdeProject>();
			project.Setup(p => p.Name).Returns("P");
			project.Setup(p => p.ModelSupportPath).Returns(Folder);
			project.Setup(p => p.Folder).Returns(Folder);
			Mock<ITGProject> tgProject = new Mock<ITGProject>();
			tgProject.Setup(p => p.UMLVersion).Returns(Version);
			project.Setup(p => p.TGProject).Returns(tgProject.Object);
			// a design project, as the IDE's project stand-in reports it
			project.As<VFS.PlatformProject>().Setup(p => p.Language).Returns("design");
			// the files of its model folder are the project's (a diagram file outside it is dropped)
			project.As<VFS.PlatformProject>().Setup(p => p.Contains(It.IsAny<string>())).Returns(true);

			Mock<IIdeProjectGroup> group = new Mock<IIdeProjectGroup>();
			IIdeProject[] projects = new[] { project.Object }.Concat(MoreProjects()).ToArray();
			foreach (IIdeProject more in projects)
				group.Setup(g => g.GetProject(more.Name)).Returns(more);
			group.Setup(g => g.ProjectEnumerator).Returns(() => new Projects(projects));
			Mock<IIdeProjectManager> manager = new Mock<IIdeProjectManager>();
			manager.Setup(m => m.IdeGroup).Returns(group.Object);
			manager.Setup(m => m.SupportedGroup).Returns(group.Object);
			// every project of the group has model support
			manager.Setup(m => m.IsSupported(It.IsIn(projects.Select(p => p.Name)))).Returns(true);
			manager.Setup(m => m.GetLibrariesModelSupportFolderPath()).Returns(Path.Combine(Folder, "libraries") + Path.DirectorySeparatorChar);
			return manager.Object;
		}

		public void Send(EVENT_CATEGORY category, object message)
		{
			Notifications.SendNotification(new NotificationEventArgs(category, message, null));
		}

		public override object GetService(Type serviceType)
		{
			object service;
			return myServices.TryGetValue(serviceType, out service) ? service : null;
		}

		public void Dispose()
		{
			Directory.Delete(Folder, true);
		}
	}

	class Projects : IIdeProjectEnumerator
	{
		readonly IIdeProject[] myProjects;
		int myIndex = -1;
		public Projects(params IIdeProject[] projects) { myProjects = projects; }
		public IIdeProject CurrentProject { get { return myProjects[myIndex]; } }
		public object Current { get { return CurrentProject; } }
		public bool MoveNext() { return ++myIndex < myProjects.Length; }
		public void Reset() { myIndex = -1; }
	}

	class ProjectData : MetaData
	{
		public ProjectData() : base("Category_Project", "mf:Project", "mt:Project", "Project", "Project")
		{
			addChild("Package");
		}
	}

	class PackageData : NodeMetaData
	{
		public PackageData() : base("mf:design:Namespace", "mt:design:Namespace", "Package", "Package")
		{
			addChild("Package");
			addOutgoing("Dependency", new[] { "Package" });
		}
	}

	// A link between packages, as the UML diagrams' dependency is.
	class DependencyData : LinkMetaData
	{
		public DependencyData() : base("Dependency") { }
	}

	// The default diagram the design model gives each package of a UML 2.0 project.
	class ClassDiagramData : DiagramMetaData
	{
		public ClassDiagramData() : base("ClassDiagram20") { }
	}

	public class Dispatcher : INotificationDispatcher
	{
		readonly Dictionary<EVENT_CATEGORY, Dictionary<string, INotificationListener>> myListeners = new Dictionary<EVENT_CATEGORY, Dictionary<string, INotificationListener>>();
		public readonly List<NotificationEventArgs> Sent = new List<NotificationEventArgs>();

		public void SubscribeToCategory(EVENT_CATEGORY category, INotificationListener listener)
		{
			if (!myListeners.ContainsKey(category))
				myListeners[category] = new Dictionary<string, INotificationListener>();
			myListeners[category][listener.Id] = listener;
		}
		public void UnsubscribeToCategory(EVENT_CATEGORY category, INotificationListener listener) { UnsubscribeToCategory(category, listener.Id); }
		public void UnsubscribeToCategory(EVENT_CATEGORY category, string id)
		{
			if (myListeners.ContainsKey(category))
				myListeners[category].Remove(id);
		}
		public void SendNotification(NotificationEventArgs args)
		{
			Sent.Add(args);
			if (myListeners.ContainsKey(args.Category))
				foreach (INotificationListener l in new List<INotificationListener>(myListeners[args.Category].Values))
					l.Notify(args);
		}
	}

	class Commands : ICommandProcessor
	{
		public void ExecuteCommand(ICommand cmd) { cmd.Execute(); }
		public void ExecuteUndoableCommand(IUndoableCommand cmd) { cmd.Execute(); }
	}

	class Extensions : IExtensionProviderManager
	{
		readonly ArrayList myLoaded = new ArrayList();
		readonly Dispatcher myDispatcher;
		public Extensions(Dispatcher dispatcher) { myDispatcher = dispatcher; }
		public void Load(IExtensionProvider[] providers) { foreach (IExtensionProvider p in providers) Load(p); }
		public void Load(IExtensionProvider provider)
		{
			myLoaded.Add(provider);
			myDispatcher.SendNotification(new NotificationEventArgs(EVENT_CATEGORY.EC_EXTENSION_PROVIDER, EXTENSION_PROVIDER_EVENTS.EXTENSION_PROVIDER_LOAD, null));
			myLoaded.Clear();
		}
		public void Unload(string groupName) { }
		public IEnumerator GetLoadedExtensions(string type)
		{
			ArrayList result = new ArrayList();
			foreach (IExtensionProvider p in myLoaded)
				if (p.Type == type)
					result.Add(p);
			return result.GetEnumerator();
		}
	}
}
