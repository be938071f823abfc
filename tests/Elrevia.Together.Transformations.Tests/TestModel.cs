using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.OpenAPI3.IDECore.Output;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.ServiceProvider;
using Moq;

namespace Elrevia.Together.Transformations.Tests
{
	// An element of the model as the model hands it out: metaclass, registration class and metatype,
	// properties (several values per name), children, link ends. Elements of a source project take
	// new children as the model's create performers do: the template's ElementProperties become the
	// child's properties, a link template's Source/Destination ids its ends.
	class Node
	{
		static int ourNextId;
		static readonly Dictionary<int, Node> ourById = new Dictionary<int, Node>();
		public readonly int Id = ++ourNextId;
		public readonly List<KeyValuePair<string, string>> Properties = new List<KeyValuePair<string, string>>();
		public readonly Hashtable Objects = new Hashtable();
		public readonly List<Node> Children = new List<Node>();
		public readonly Entity Entity;
		public Node Parent, Source, Destination;
		public bool TakesChildren;

		public Node(string metaclass, string registrationClass, string metaType, Node parent, params string[] properties)
		{
			ourById[Id] = this;
			Parent = parent;
			if (parent != null)
				parent.Children.Add(this);
			Set("$registrationClass", registrationClass);
			for (int i = 0; i < properties.Length; i += 2)
				Set(properties[i], properties[i + 1]);
			Mock<MetaInfo> meta = new Mock<MetaInfo>();
			meta.Setup(m => m.TheMetaclass).Returns(metaclass);
			meta.Setup(m => m.TheRegistrationClass).Returns(registrationClass);
			meta.Setup(m => m.TheMetaType).Returns(metaType);
			Mock<UniqueName> name = new Mock<UniqueName>();
			name.Setup(n => n.getID()).Returns(Id);
			name.Setup(n => n.getMetaclass()).Returns(metaclass);
			name.Setup(n => n.getName()).Returns(() => Get("$name"));
			Mock<Entity> entity = new Mock<Entity>();
			Entity = entity.Object;
			entity.Setup(e => e.getMetaInfo()).Returns(meta.Object);
			entity.Setup(e => e.getUniqueName()).Returns(name.Object);
			entity.Setup(e => e.getParent()).Returns(() => Parent == null ? null : Parent.Entity);
			entity.Setup(e => e.getPropertyValue(It.IsAny<string>())).Returns<string>(Get);
			entity.Setup(e => e.getProperty(It.IsAny<string>())).Returns<string>(n => Get(n) == null ? null : new PropertyAdapter(n, Get(n), Entity));
			entity.Setup(e => e.properties()).Returns(() => Enumerate(null));
			entity.Setup(e => e.properties(It.IsAny<string>())).Returns<string>(Enumerate);
			entity.Setup(e => e.setPropertyValue(It.IsAny<string>(), It.IsAny<string>())).Returns<string, string>((n, v) => { Set(n, v); return new PropertyAdapter(n, v, Entity); });
			entity.Setup(e => e.addProperty(It.IsAny<string>(), It.IsAny<string>())).Returns<string, string>((n, v) => { Properties.Add(new KeyValuePair<string, string>(n, v)); return new PropertyAdapter(n, v, Entity); });
			entity.Setup(e => e.getObjectPropertyValue(It.IsAny<string>())).Returns<string>(n => Objects[n]);
			entity.Setup(e => e.setObjectPropertyValue(It.IsAny<string>(), It.IsAny<object>())).Callback<string, object>((n, v) => Objects[n] = v);
			entity.Setup(e => e.childEntities()).Returns(() => EnumerationConverter.CreateEntityEnumeration(new ArrayList(Children.Select(c => c.Entity).ToList())));
			entity.Setup(e => e.childReferenceCollections()).Returns(() => EnumerationConverter.CreateReferenceCollectionEnumeration(new ArrayList()));
			entity.Setup(e => e.Source).Returns(() => Source == null ? null : Source.Entity);
			entity.Setup(e => e.Destination).Returns(() => Destination == null ? null : Destination.Entity);
			entity.Setup(e => e.createChildEntity(It.IsAny<string>(), It.IsAny<Entity>())).Returns<string, Entity>(CreateChild);
		}

		public string Get(string name)
		{
			foreach (KeyValuePair<string, string> p in Properties)
				if (p.Key == name)
					return p.Value;
			return null;
		}

		public void Set(string name, string value)
		{
			Properties.RemoveAll(p => p.Key == name);
			if (value != null)
				Properties.Add(new KeyValuePair<string, string>(name, value));
		}

		PropertyEnumeration Enumerate(string name)
		{
			ArrayList list = new ArrayList();
			foreach (KeyValuePair<string, string> p in Properties)
				if (name == null || p.Key == name)
					list.Add(new PropertyAdapter(p.Key, p.Value, Entity));
			return EnumerationConverter.CreatePropertyEnumeration(list);
		}

		Entity CreateChild(string registrationClass, Entity template)
		{
			if (!TakesChildren)
				return null;
			Node child = new Node(registrationClass, registrationClass, null, this);
			child.TakesChildren = true;
			Hashtable properties = template == null ? null : template.getObjectPropertyValue("ElementProperties") as Hashtable;
			if (properties != null)
				foreach (DictionaryEntry p in properties)
					child.Set((string)p.Key, (string)p.Value);
			if (template != null && template.getPropertyValue("Source") != null)
			{
				child.Source = ourById[int.Parse(template.getPropertyValue("Source"))];
				child.Destination = ourById[int.Parse(template.getPropertyValue("Destination"))];
			}
			return child.Entity;
		}

		public Node Child(string registrationClass, string name)
		{
			return Children.SingleOrDefault(c => c.Get("$registrationClass") == registrationClass && c.Get("$name") == name);
		}
	}

	// The core's part for one run: the model with a design project and a Delphi project, the IDE
	// project of the design project (its model folder a temporary folder), an output window that
	// keeps what is printed, resources answering with their keys, an extension manager keeping what
	// is loaded. The transformations module is created from its [assembly: TogetherPlugin] line and
	// loaded once, as the plug-in manager does.
	class TestModel : ServiceProvider
	{
		static readonly List<string> ourOutput = new List<string>();
		static readonly List<IExtensionProvider> ourLoaded = new List<IExtensionProvider>();
		static IAction ourAction;
		readonly Dictionary<Type, object> myServices = new Dictionary<Type, object>();
		public readonly string Folder = Path.Combine(Path.GetTempPath(), "transformations-" + Guid.NewGuid().ToString("N"));
		public readonly Node Design = new Node("Project", "Project", null, null, "$name", "Design", "$language", "design");
		public readonly Node Delphi = new Node("Project", "Project", null, null, "$name", "Shapes", "$language", "delphi");

		// false: the model holds no source project, only the design project
		public bool WithSourceProject = true;

		public TestModel()
		{
			Directory.CreateDirectory(Folder);
			Delphi.TakesChildren = true;
			Mock<Model> model = new Mock<Model>();
			model.Setup(m => m.childEntities()).Returns(() => EnumerationConverter.CreateEntityEnumeration(WithSourceProject ? new ArrayList { Design.Entity, Delphi.Entity } : new ArrayList { Design.Entity }));
			model.Setup(m => m.createEntityTemplate()).Returns(() => new Node("Template", null, null, null).Entity);
			Mock<IModelAccessor> accessor = new Mock<IModelAccessor>();
			accessor.Setup(a => a.Instance).Returns(model.Object);
			myServices[typeof(IModelAccessor)] = accessor.Object;

			Mock<IIdeProject> project = new Mock<IIdeProject>();
			project.Setup(p => p.ModelSupportPath).Returns(Folder);
			Mock<IIdeProjectGroup> group = new Mock<IIdeProjectGroup>();
			group.Setup(g => g.GetProject("Design")).Returns(project.Object);
			Mock<IIdeProjectManager> manager = new Mock<IIdeProjectManager>();
			manager.Setup(m => m.SupportedGroup).Returns(group.Object);
			myServices[typeof(IIdeProjectManager)] = manager.Object;

			Mock<IIdeOutputPane> pane = new Mock<IIdeOutputPane>();
			pane.Setup(p => p.OutputText(It.IsAny<string>(), It.IsAny<bool>())).Callback<string, bool>((t, a) => ourOutput.Add(t));
			pane.Setup(p => p.Clear()).Callback(() => ourOutput.Clear());
			Mock<IIdeOutput> output = new Mock<IIdeOutput>();
			output.Setup(o => o.Add(It.IsAny<string>())).Returns(pane.Object);
			myServices[typeof(IIdeOutput)] = output.Object;

			Mock<IResProvider> resources = new Mock<IResProvider>();
			resources.Setup(r => r.GetString(It.IsAny<string>())).Returns<string>(s => s);
			Mock<IResManager> resManager = new Mock<IResManager>();
			resManager.Setup(m => m.CallerResourceProvider()).Returns(resources.Object);
			resManager.Setup(m => m.AssemblyResourceProvider(It.IsAny<Assembly>())).Returns(resources.Object);
			myServices[typeof(IResManager)] = resManager.Object;

			Mock<IExtensionProviderManager> extensions = new Mock<IExtensionProviderManager>();
			extensions.Setup(m => m.Load(It.IsAny<IExtensionProvider>())).Callback<IExtensionProvider>(p => ourLoaded.Add(p));
			myServices[typeof(IExtensionProviderManager)] = extensions.Object;
			if (ourAction == null)
			{
				object[] attributes = typeof(TransformationsModule).Assembly.GetCustomAttributes(typeof(TogetherPluginAttribute), false);
				TogetherPlugin module = (TogetherPlugin)Activator.CreateInstance(((TogetherPluginAttribute)attributes.Single()).Plugin, true);
				module.OnLoad();
				ourAction = ((ActionExtensionProvider)ourLoaded.Single()).Actions.Single();
			}
		}

		public static IList<IExtensionProvider> Loaded { get { return ourLoaded; } }
		public static IAction Action { get { return ourAction; } }
		public static IList<string> Output { get { return ourOutput; } }

		public override object GetService(Type serviceType)
		{
			object service;
			return myServices.TryGetValue(serviceType, out service) ? service : null;
		}

		// The user picks "Transform to Source" on the given elements in the model view.
		public bool Transform(params Node[] subjects)
		{
			Mock<IActionContext> context = new Mock<IActionContext>();
			context.Setup(c => c.UseArea).Returns(ActionUseArea.InModelViewContextMenu);
			context.Setup(c => c.SubjectCount).Returns(subjects.Length);
			context.Setup(c => c.GetSubjects()).Returns(() => new Subjects(subjects.Select(s => (Element)s.Entity).ToList()));
			if (!Action.IsApplicable(context.Object) || !Action.CanApply(context.Object) || !Action.Apply(context.Object))
				return false;
			Action.PostApply(context.Object);
			return true;
		}

		internal class Subjects : IElementEnumerator
		{
			readonly IEnumerator<Element> myElements;
			public Subjects(IList<Element> elements) { myElements = elements.GetEnumerator(); }
			public Element CurrentElement { get { return myElements.Current; } }
			public object Current { get { return myElements.Current; } }
			public bool MoveNext() { return myElements.MoveNext(); }
			public void Reset() { myElements.Reset(); }
		}
	}
}
