using System;
using System.Collections;
using System.Collections.Generic;
using Moq;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.XMLExport.Schema.Types;

namespace Elrevia.Together.GenDoc.Tests
{
    /// <summary>
    /// A small model built through the OpenAPI3 interfaces , served
    /// as the current model together with the visibility editors and the metaclass resource.
    /// </summary>
    class TestModel : Elrevia.Together.OpenAPI3.ServiceProvider.ServiceProvider, IModelAccessor
    {
        public readonly Mock<Model> myModel = new Mock<Model>();
        public readonly Dictionary<Type, object> myServices = new Dictionary<Type, object>();
        int myNextId = 1;

        public TestModel()
        {
            myModel.Setup(m => m.getMetaInfo(It.IsAny<Entity>())).Returns((Entity e) => e.getMetaInfo());
            myServices[typeof(IModelAccessor)] = this;

            var converter = new Mock<IPropertyValueConverter>();
            converter.Setup(c => c.ConvertToDisplayValue(It.IsAny<string>())).Returns((string code) => (string)Visibility.code2Visibility[code]);
            var editor = new Mock<IPropertyEditor>();
            editor.Setup(e => e.Converter).Returns(converter.Object);
            var properties = new Mock<IPropertyManager>();
            properties.Setup(p => p.GetEditor(It.IsAny<string>())).Returns(editor.Object);
            myServices[typeof(IPropertyManager)] = properties.Object;

            Resources = new Mock<IResManager>();
            var resources = Resources;
            resources.Setup(r => r.GetStringResource("MetaclassName", It.IsAny<object[]>())).Returns((string t, object[] data) => "" + data[0]);
            myServices[typeof(IResManager)] = resources.Object;
        }

        public readonly Mock<IResManager> Resources;

        public Model Instance { get { return myModel.Object; } }

        public override object GetService(Type serviceType)
        {
            object service;
            return myServices.TryGetValue(serviceType, out service) ? service : null;
        }

        public Node Add(Node parent, string metaclass, string metatype, string name, string category = null)
        {
            var node = new Node(this, parent, metaclass, metatype, name, category, myNextId++);
            if (parent != null)
            {
                if (node.Diagram != null)
                    parent.Diagrams.Add(node.Diagram.Object);
                else
                    parent.Children.Add(node.Object);
            }
            return node;
        }

        public static Property NewProperty(string name, string value, Dictionary<string, string> subproperties = null)
        {
            var map = new Mock<PropertyMap>();
            if (subproperties != null)
            {
                map.Setup(m => m.getPropertyValue(It.IsAny<string>())).Returns((string n) => subproperties.ContainsKey(n) ? subproperties[n] : null);
                map.Setup(m => m.hasProperty(It.IsAny<string>())).Returns((string n) => subproperties.ContainsKey(n));
            }
            var property = new Mock<Property>();
            property.Setup(p => p.getName()).Returns(name);
            property.Setup(p => p.getValue()).Returns(value);
            property.Setup(p => p.getSubproperties()).Returns(map.Object);
            return property.Object;
        }
    }

    /// <summary>
    /// One model element: its properties, children, diagrams and (for a diagram) references.
    /// </summary>
    class Node
    {
        public readonly Mock<Entity> Mock = new Mock<Entity>();
        public readonly Mock<ReferenceCollection> Diagram;
        public readonly Dictionary<string, ArrayList> Properties = new Dictionary<string, ArrayList>();
        public readonly ArrayList Children = new ArrayList();
        public readonly ArrayList Diagrams = new ArrayList();
        public readonly ArrayList References = new ArrayList();
        public Element Destination;

        public Node(TestModel model, Node parent, string metaclass, string metatype, string name, string category, int id)
        {
            if ("Category_Diagram".Equals(category))
                Diagram = Mock.As<ReferenceCollection>();
            var uniqueName = new Mock<UniqueName>();
            uniqueName.Setup(u => u.getMetaclass()).Returns(metaclass);
            uniqueName.Setup(u => u.getID()).Returns(id);
            var metaInfo = new Mock<MetaInfo>();
            metaInfo.Setup(m => m.TheMetaclass).Returns(metaclass);
            metaInfo.Setup(m => m.TheMetaType).Returns(metatype);
            metaInfo.Setup(m => m.TheMetaCategory).Returns(category);
            metaInfo.Setup(m => m.TheRegistrationClass).Returns("rc:" + metaclass);

            Mock.Setup(e => e.getUniqueName()).Returns(uniqueName.Object);
            Mock.Setup(e => e.getMetaInfo()).Returns(metaInfo.Object);
            Mock.Setup(e => e.getParent()).Returns(parent == null ? null : parent.Object);
            Mock.Setup(e => e.getModel()).Returns(model.Instance);
            Mock.Setup(e => e.getPropertyValue(It.IsAny<string>())).Returns((string n) => Properties.ContainsKey(n) ? ((Property)Properties[n][0]).getValue() : null);
            Mock.Setup(e => e.hasProperty(It.IsAny<string>())).Returns((string n) => Properties.ContainsKey(n));
            Mock.Setup(e => e.hasPropertyValue(It.IsAny<string>(), It.IsAny<string>())).Returns((string n, string v) => v != null && v.Equals(Mock.Object.getPropertyValue(n)));
            Mock.Setup(e => e.properties(It.IsAny<string>())).Returns((string n) => EnumerationConverter.CreatePropertyEnumeration(Properties.ContainsKey(n) ? new ArrayList(Properties[n]) : new ArrayList()));
            Mock.Setup(e => e.childEntities()).Returns(() => EnumerationConverter.CreateEntityEnumeration(new ArrayList(Children)));
            Mock.Setup(e => e.childReferenceCollections()).Returns(() => EnumerationConverter.CreateReferenceCollectionEnumeration(new ArrayList(Diagrams)));
            Mock.Setup(e => e.Destination).Returns(() => Destination);
            if (Diagram != null)
                Diagram.Setup(d => d.references()).Returns(() => EnumerationConverter.CreateReferenceEnumeration(new ArrayList(References)));
            Set("$name", name);
        }

        public Entity Object { get { return Mock.Object; } }

        public Node Set(string name, string value)
        {
            Properties[name] = new ArrayList { TestModel.NewProperty(name, value) };
            return this;
        }

        public Node Add(string name, Property property)
        {
            if (!Properties.ContainsKey(name))
                Properties[name] = new ArrayList();
            Properties[name].Add(property);
            return this;
        }

        /// <summary>
        /// Puts the element on this diagram.
        /// </summary>
        public Node Show(Node element)
        {
            var reference = new Mock<Reference>();
            var uniqueName = new Mock<UniqueName>();
            uniqueName.Setup(u => u.getID()).Returns(1000 + References.Count);
            reference.Setup(r => r.getUniqueName()).Returns(uniqueName.Object);
            reference.Setup(r => r.getEntity()).Returns(element.Object);
            reference.Setup(r => r.references()).Returns(() => EnumerationConverter.CreateReferenceEnumeration(new ArrayList()));
            References.Add(reference.Object);
            Diagram.Setup(d => d.FindReferenceForOrigin(element.Object)).Returns(reference.Object);
            return this;
        }
    }
}
