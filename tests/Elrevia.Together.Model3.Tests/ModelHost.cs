using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Elrevia.Together.OpenAPI3.Commands;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
using Elrevia.Together.OpenAPI3.Model.Extension.Performers;
using Elrevia.Together.OpenAPI3.Model.Extension.Update;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.Notify;
using Elrevia.Together.OpenAPI3.ServiceProvider;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Elrevia.Together.Model3.Tests
{
	// Does the core's part (002, not in the build yet) and no more: a service provider filled from the
	// [assembly: TogetherService] lines, a notification dispatcher, a command processor and an extension manager, then the
	// notifications the core sends when plugins load and the first project gets model support.
	class ModelHost : ServiceProvider
	{
		readonly Dictionary<Type, object> myServices = new Dictionary<Type, object>();
		public readonly Dispatcher Notifications = new Dispatcher();
		public readonly TestModelProvider Provider = new TestModelProvider();

		public ModelHost()
		{
			myServices[typeof(INotificationDispatcher)] = Notifications;
			myServices[typeof(IExtensionProviderManager)] = new Extensions(Notifications);
			myServices[typeof(ICommandProcessor)] = new Commands();
			Assembly model3 = Assembly.Load("Elrevia.Together.Model3");
			foreach (TogetherServiceAttribute service in model3.GetCustomAttributes(typeof(TogetherServiceAttribute), false))
			{
				object implementer = Activator.CreateInstance(service.Description.ImplementerType);
				foreach (Type t in service.Interfaces)
					myServices[t] = implementer;
			}
			ExtensionManagerAccess.Manager.Load(Provider);
			Send(EVENT_CATEGORY.PLUGIN, PLUGIN_EVENTS.PLUGIN_LOADED);
			Send(EVENT_CATEGORY.ProjectSupport, SUPPORT_EVENTS.SupportAdded);
			Send(EVENT_CATEGORY.ModelEvents, MODEL_EVENTS.InitializePersistence);
			Send(EVENT_CATEGORY.ModelEvents, MODEL_EVENTS.PersistenceInitialized);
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
	}

	class Dispatcher : INotificationDispatcher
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

	class ClassMetaData : NodeMetaData
	{
		public ClassMetaData(string metaclass) : base(metaclass) { }
	}

	class DiagramData : DiagramMetaData
	{
		public DiagramData(string metaclass) : base(metaclass) { }
	}

	class LinkData : LinkMetaData
	{
		public LinkData(string metaclass) : base(metaclass) { }
	}

	// metadata registered under "Shape", for every language or for one, linked by "Link" to the given metaclass
	class ShapeData : NodeMetaData
	{
		readonly string myLanguage;
		public ShapeData(string metaclass, string language, string linkedTo) : base(metaclass, "Shape")
		{
			myLanguage = language;
			if (linkedTo != null)
				addOutgoing("Link", linkedTo);
		}
		public override string Language { get { return myLanguage; } }
	}

	// The element store a language module would keep (its source code): classes under their parent
	// with a name, the name making the uin. Its performers are registered the way the modules
	// register theirs.
	class TestModelProvider : ModelExtensionProvider
	{
		public readonly Store Store = new Store();

		public TestModelProvider() : base("Test")
		{
			addMetaData(new ClassMetaData("Model"));
			addMetaData(new ClassMetaData("Class"));
			addMetaData(new DiagramData("Diagram"));
			addMetaData(new LinkData("Link"));
			addMetaData(new ShapeData("Shape", null, "Class"));
			addMetaData(new ShapeData("CsShape", "csharp", null));
			addMetaData(new ShapeData("CsShape2", "csharp", "Diagram"));
			addPerformer(PerformerCategory.CHILD_ENTITIES, "Model", new ChildrenPerformer(Store));
			addPerformer(PerformerCategory.CHILD_REFCOLLECTIONS, "Model", new ChildrenPerformer(Store));
			addPerformer(PerformerCategory.CHILD_REFCOLLECTIONS, "Class", new ChildrenPerformer(Store));
			addPerformer(PerformerCategory.DELETE, "Class", new DeletePerformer());
			addPerformer(PerformerCategory.CREATE_REFERENCE_COLLECTION, "Diagram", new CreatePerformer(Store));
			addPerformer(PerformerCategory.CREATE_REFERENCE, "Class", new CreateReferencePerformer(Store));
			addPerformer(PerformerCategory.DELETE_REFERENCE, new DeleteReferencePerformer(Store));
			addNodeReferenceUpdater(new DiagramUpdater(Store));
			addReferenceCollectionUpdater(new DiagramUpdater(Store));
			addPerformer(PerformerCategory.CREATE, "Class", new CreatePerformer(Store));
			addPerformer(PerformerCategory.CREATE, "Link", new CreatePerformer(Store));
			addPerformer(PerformerCategory.DELETE, "Link", new DeletePerformer());
			addPerformer(PerformerCategory.LINK, "Link", new LinkPerformer(Store));
			addPerformer(PerformerCategory.PROPERTY, "name", "Class", new NamePerformer(Store));
			addPerformer(PerformerCategory.PROPERTY, "$file", "Diagram", new FilePerformer(Store));
			addPerformer(PerformerCategory.PASTE_TO_CLIPBOARD, "Class", new ClipboardPerformer());
			addPerformer(PerformerCategory.PASTE, "Model", new ClipboardPerformer());
			addPerformer(PerformerCategory.PASTE_ELEMENT, "Class", new ClipboardPerformer());
			addPerformer(PerformerCategory.FIND_ELEMENT, "test", new FindPerformer(Store));
			addPerformer(PerformerCategory.POST_UNIQUENAME_CHANGE, "Class", new FindPerformer(Store));
		}
	}

	class Store
	{
		public readonly List<Descriptor> Elements = new List<Descriptor>();
		public readonly Dictionary<string, string> Names = new Dictionary<string, string>();
		// the classes shown on each diagram, by the diagram's uin
		public readonly Dictionary<string, List<string>> Shown = new Dictionary<string, List<string>>();
		// the changes of unique names told to the performers, as "old -> new"
		public readonly List<string> UinChanges = new List<string>();
		// the elements whose children the model asked for, by uin
		public readonly List<string> Listed = new List<string>();
		// the files of the diagrams given one, by the diagram's uin (the design model's "$file")
		public readonly Dictionary<string, string> Files = new Dictionary<string, string>();
		// the class each link ends at, by the link's uin
		public readonly Dictionary<string, string> Ends = new Dictionary<string, string>();
		// set, a link's end is no longer found: asking it throws
		public bool SourcesGone;
		public string Veto;
		int myNext;

		public Descriptor Add(string metaclass, string parentUin)
		{
			string key = (++myNext).ToString();
			Names[key] = metaclass + key;
			Descriptor d = new Descriptor(this, key, metaclass, parentUin, metaclass == "Diagram" ? "refcol" : "entity");
			Elements.Add(d);
			return d;
		}

		public string KeyOf(Element element)
		{
			string uin = element.getUniqueName().getUin();
			return Elements.Find(d => d.getUin() == uin).Key;
		}
	}

	class Descriptor : UniqueNameDescriptor
	{
		readonly Store myStore;
		readonly string myMetaclass, myKind;
		public readonly string Key;
		public string ParentUin;
		public Descriptor(Store store, string key, string metaclass, string parentUin, string kind)
		{
			myStore = store; Key = key; myMetaclass = metaclass; ParentUin = parentUin; myKind = kind;
		}
		public string getUin() { return "test:" + myStore.Names[Key]; }
		public string getMetaclass() { return myMetaclass; }
		public string getName() { return myStore.Names[Key]; }
		public int getAutoSourceId() { return -1; }
		public bool IsReference() { return false; }
		public string getOriginUin() { return null; }
		public string getLanguage() { return "design"; }
		public void ClearUinCache() { }
		public int getPriority() { return 100; }
		public bool isCompatibleWith(UniqueNameDescriptor other) { return true; }
		public object getIdentityObject() { return null; }
		public object getIdentityObjectKey() { return null; }
		public string getParentUin() { return ParentUin; }
		public string getElementKind() { return myKind; }
		public override bool Equals(object obj) { Descriptor d = obj as Descriptor; return d != null && d.Key == Key; }
		public override int GetHashCode() { return Key.GetHashCode(); }
	}

	class ChildrenPerformer : IPerformer
	{
		readonly Store myStore;
		public ChildrenPerformer(Store store) { myStore = store; }
		public object Perform(PerformerAction action, params object[] data)
		{
			string kind = action == PerformerAction.GetChildNodes ? "entity" : action == PerformerAction.GetChildRefCollections ? "refcol" : null;
			string parentUin = ((Entity)data[0]).getUniqueName().getUin();
			myStore.Listed.Add(parentUin);
			return kind == null ? null : new UniqueNameDescriptorEnumerator(myStore.Elements.FindAll(d => d.getParentUin() == parentUin && d.getElementKind() == kind));
		}
	}

	class CreatePerformer : IPerformer
	{
		readonly Store myStore;
		public CreatePerformer(Store store) { myStore = store; }
		public object Perform(PerformerAction action, params object[] data)
		{
			switch (action)
			{
				case PerformerAction.CanCreate:
					return true;
				case PerformerAction.Create:
					return myStore.Add((string)data[1], ((Entity)data[0]).getUniqueName().getUin());
			}
			return null;
		}
	}

	// Finds an element by its uin; notes the changes of unique names it is told.
	class FindPerformer : IPerformer
	{
		readonly Store myStore;
		public FindPerformer(Store store) { myStore = store; }
		public object Perform(PerformerAction action, params object[] data)
		{
			if (action == PerformerAction.POST_UNIQUE_NAME_CHANGE)
				myStore.UinChanges.Add(data[2] + " -> " + data[1]);
			return action == PerformerAction.FIND_ELEMENT_BY_UIN ? myStore.Elements.Find(d => d.getUin() == (string)data[0]) : null;
		}
	}

	// A link runs from its parent to the class Store.Ends names. With Store.SourcesGone its destination is
	// not found again: asking it throws, as 037 AssociationLinkPerformer.GetDestination does for a Delphi field
	// that has left the source model (036 SourceMember.GetQualifiedName).
	class LinkPerformer : IPerformer
	{
		readonly Store myStore;
		public LinkPerformer(Store store) { myStore = store; }
		public object Perform(PerformerAction action, params object[] data)
		{
			Element link = (Element)data[0];
			switch (action)
			{
				case PerformerAction.GetSourceID:
					return link.getParent().getUniqueName().getUin();
				case PerformerAction.GetDestinationID:
					if (myStore.SourcesGone)
						throw new NullReferenceException();
					string end;
					return myStore.Ends.TryGetValue(link.getUniqueName().getUin(), out end) ? end : null;
			}
			return null;
		}
	}

	// Any class may be deleted.
	class DeletePerformer : IPerformer
	{
		public object Perform(PerformerAction action, params object[] data) { return true; }
	}

	// Puts a class on a diagram.
	class CreateReferencePerformer : IPerformer
	{
		readonly Store myStore;
		public CreateReferencePerformer(Store store) { myStore = store; }
		public object Perform(PerformerAction action, params object[] data)
		{
			switch (action)
			{
				case PerformerAction.CanCreate:
					return true;
				case PerformerAction.Create:
					string originUin = ((Entity)data[0]).getUniqueName().getUin();
					string diagramUin = ((ReferenceCollection)data[2]).getUniqueName().getUin();
					if (!myStore.Shown.ContainsKey(diagramUin))
						myStore.Shown[diagramUin] = new List<string>();
					myStore.Shown[diagramUin].Add(originUin);
					return new ReferenceDescriptor(originUin, diagramUin);
			}
			return null;
		}
	}

	// Takes a class off a diagram.
	class DeleteReferencePerformer : IPerformer
	{
		readonly Store myStore;
		public DeleteReferencePerformer(Store store) { myStore = store; }
		public object Perform(PerformerAction action, params object[] data)
		{
			return myStore.Shown[((ReferenceCollection)data[1]).getUniqueName().getUin()].Remove(((Reference)data[0]).getEntity().getUniqueName().getUin());
		}
	}

	class ReferenceDescriptor : UniqueNameDescriptor
	{
		readonly string myOriginUin, myDiagramUin;
		public ReferenceDescriptor(string originUin, string diagramUin) { myOriginUin = originUin; myDiagramUin = diagramUin; }
		public string getUin() { return "ref:" + myOriginUin + "@" + myDiagramUin; }
		public string getMetaclass() { return null; }
		public string getName() { return null; }
		public int getAutoSourceId() { return -1; }
		public bool IsReference() { return true; }
		public string getOriginUin() { return myOriginUin; }
		public string getLanguage() { return "design"; }
		public void ClearUinCache() { }
		public int getPriority() { return 100; }
		public bool isCompatibleWith(UniqueNameDescriptor other) { return true; }
		public object getIdentityObject() { return null; }
		public object getIdentityObjectKey() { return null; }
		public string getParentUin() { return myDiagramUin; }
		public string getElementKind() { return "reference"; }
		public override bool Equals(object obj) { ReferenceDescriptor d = obj as ReferenceDescriptor; return d != null && d.getUin() == getUin(); }
		public override int GetHashCode() { return getUin().GetHashCode(); }
	}

	// A diagram shows its classes at its top level.
	class DiagramUpdater : INodeReferenceUpdater, IReferenceCollectionUpdater
	{
		readonly Store myStore;
		public DiagramUpdater(Store store) { myStore = store; }
		public void resolveParentReference(Entity origin, ReferenceCollection refColl, ref Reference draftParent, Reference template) { }
		public bool isValidParentReference(Entity origin, ReferenceCollection refColl, Reference parentRef, Reference template) { return parentRef == refColl; }
		public EntityEnumeration getChildReferenceEntities(Reference reference, ReferenceCollection refColl) { return EnumerationConverter.CreateEntityEnumeration(new ArrayList()); }
		public Entity getParentReferenceEntity(Entity origin, ReferenceCollection refColl) { return refColl; }
		public EntityEnumeration getChildReferenceEntities(ReferenceCollection refColl)
		{
			ArrayList shown = new ArrayList();
			List<string> uins;
			if (myStore.Shown.TryGetValue(refColl.getUniqueName().getUin(), out uins))
				foreach (string uin in uins)
					shown.Add(refColl.getModel().findElement(uin));
			return EnumerationConverter.CreateEntityEnumeration(shown);
		}
	}

	// A class name must be an identifier; the name given as Store.Veto is refused outright.
	class NamePerformer : IPerformer
	{
		readonly Store myStore;
		public NamePerformer(Store store) { myStore = store; }
		public object Perform(PerformerAction action, params object[] data)
		{
			Element element = (Element)data[0];
			string key = myStore.KeyOf(element);
			switch (action)
			{
				case PerformerAction.HasProperty:
					return true;
				case PerformerAction.GetValue:
					return myStore.Names[key];
				case PerformerAction.CanSetValue:
					string value = (string)data[2];
					return value.Length > 0 && char.IsLetter(value[0]) && value.TrimEnd().Length == value.Length && value.IndexOf(' ') < 0;
				case PerformerAction.SetValue:
					if ((string)data[2] == myStore.Veto)
						throw new VetoException("vetoed");
					myStore.Names[key] = (string)data[2];
					return new PropertyAdapter((string)data[1], (string)data[2], element);
				case PerformerAction.PropertyNames:
					return new string[] { "name" };
				case PerformerAction.InternalPropertyNames:
					return new string[0];
			}
			return null;
		}
	}

	// A diagram's "$file", read only.
	class FilePerformer : IPerformer
	{
		readonly Store myStore;
		public FilePerformer(Store store) { myStore = store; }
		public object Perform(PerformerAction action, params object[] data)
		{
			string file;
			myStore.Files.TryGetValue(((Element)data[0]).getUniqueName().getUin(), out file);
			switch (action)
			{
				case PerformerAction.HasProperty:
					return file != null;
				case PerformerAction.GetValue:
					return file;
				case PerformerAction.PropertyNames:
				case PerformerAction.InternalPropertyNames:
					return new string[0];
			}
			return null;
		}
	}

	// Copy to the clipboard and paste into a container: each copied class is created anew in the
	// container under its old name with "Copy" appended.
	class ClipboardPerformer : IPerformer
	{
		public object Perform(PerformerAction action, params object[] data)
		{
			switch (action)
			{
				case PerformerAction.CanCopyToClipboard:
				case PerformerAction.CopyToClipboard:
				case PerformerAction.CanCopy:
					return true;
				case PerformerAction.Copy:
					Entity container = (Entity)data[1];
					Element[] elements = data[0] as Element[];
					if (elements == null)
					{
						Entity copy = container.createChildEntity("Class", null);
						copy.setPropertyValue("name", ((Element)data[0]).getPropertyValue("name") + "Copy");
						return copy;
					}
					List<Element> pasted = new List<Element>();
					foreach (Element e in elements)
						pasted.Add(container.getModel().getCopyHelper().CopyTo(e, container, (IClipboardBuffer)data[2], (Entity)data[3]));
					return pasted.ToArray();
			}
			return null;
		}
	}
}
