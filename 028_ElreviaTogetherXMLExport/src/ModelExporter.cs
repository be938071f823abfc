using System;
using System.Collections;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.XMLExport.Schema;
using Elrevia.Together.XMLExport.Schema.BaseTypes;
using Elrevia.Together.XMLExport.Schema.Dom;
using Elrevia.Together.XMLExport.Schema.Types;

namespace Elrevia.Together.XMLExport
{
    /// <summary>
    /// Walks the model from the project that holds the scope entity and writes its packages,
    /// classifiers, members, links and diagrams through the Schema writers. Every element is
    /// checked against the export options, so the options' in-scope list holds what was written.
    /// </summary>
    public class ModelExporter
    {
        /// <summary>
        /// Property keys written as Property children, when the element has them.
        /// </summary>
        private static readonly String[] DOCUMENTATION_PROPERTIES = new String[] {
            XMLPropertySet.COMMENT, XMLPropertySet.AUTHOR, XMLPropertySet.VERSION, XMLPropertySet.SINCE,
            XMLPropertySet.SEE, XMLPropertySet.DEPRECATED, XMLPropertySet.STEREOTYPE, XMLPropertySet.ALIAS,
            XMLPropertySet.DESCRIPTION, XMLPropertySet.TAGS_DESCRIPTION, XMLPropertySet.DOCUMENT,
            XMLPropertySet.PRIORITY, XMLPropertySet.DIFFICULTY, XMLPropertySet.TESTCASE,
            XMLPropertySet.CONSTRAINT, XMLPropertySet.INVARIANTS, XMLPropertySet.PRE_CONDITIONS,
            XMLPropertySet.POST_CONDITIONS, XMLPropertySet.SEMANTICS, XMLPropertySet.THROWS,
            XMLPropertySet.CLIENT_CARDINALITY, XMLPropertySet.SUPPLIER_CARDINALITY,
            XMLPropertySet.CLIENT_ROLE, XMLPropertySet.SUPPLIER_ROLE, XMLPropertySet.LABEL,
            XMLPropertySet.NOTE_TEXT
        };

        /// <summary>
        /// The language of the model being exported ("design", "csharp", "vbnet", "delphi", ...),
        /// read by the writers while an export runs.
        /// </summary>
        private static String ourLanguage;

        private Entity myModel;
        private ModelExportOptions myOptions;
        private ExportNotificator myNotificator;

        /// <summary>
        /// Exports everything under the entity with the default options.
        /// </summary>
        public ModelExporter(Entity model) : this(model, new ModelExportOptions(model))
        {
        }

        public ModelExporter(Entity model, ModelExportOptions options)
        {
            myModel = model;
            myOptions = options;
            myNotificator = new ExportNotificator();
        }

        public void addExportListener(ExportListener listener)
        {
            myNotificator.addListener(listener);
        }

        public static String getLanguage()
        {
            return ourLanguage;
        }

        /// <summary>
        /// Writes the XML file. Errors, including a file that can't be written, are thrown to the
        /// caller; the listeners are told of the stop either way.
        /// </summary>
        public void export(String file)
        {
            Entity root = ModelSearchHelper.FindParentByMetaclass(myModel, "Project", true);
            if (root == null)
            {
                root = myModel;
            }
            ourLanguage = findLanguage(myModel);
            myNotificator.startExport();
            try
            {
                XMLDocument.init();
                Schema.Model xmlModel = new Schema.Model();
                XMLDocument document = new XMLDocument();
                xmlModel.setId(new XSString(ModelUtil.getID(root)));
                setName(xmlModel, root);
                if (ourLanguage != null)
                {
                    xmlModel.setLanguage(new XSString(ourLanguage));
                }
                myOptions.isSatisfy(root);
                myNotificator.exportEntity(root);
                exportProperties(root, xmlModel);
                exportContents(root, xmlModel);
                document.save(file);
            }
            finally
            {
                XMLDocument.free();
                myNotificator.stopExport();
            }
        }

        private static String findLanguage(Entity entity)
        {
            for (Entity e = entity; e != null; e = e.getParent())
            {
                String language = e.getPropertyValue(XMLPropertySet.LANGUAGE);
                if (language != null && language.Length > 0)
                {
                    return language;
                }
            }
            return null;
        }

        private void exportContents(Entity entity, XMLEntity xmlParent)
        {
            EntityEnumeration children = entity.childEntities();
            while (children.hasMoreElements())
            {
                exportEntity(children.next(), xmlParent);
            }
            ReferenceCollectionEnumeration diagrams = entity.childReferenceCollections();
            while (diagrams.hasMoreElements())
            {
                ReferenceCollection diagram = diagrams.next();
                if (xmlParent is Package && ModelUtil.isDiagram(diagram) && myOptions.isSatisfy(diagram))
                {
                    myNotificator.exportEntity(diagram);
                    ((Package)xmlParent).addDiagram(createDiagram(diagram));
                }
            }
        }

        private void exportEntity(Entity entity, XMLEntity xmlParent)
        {
            if (ModelUtil.isLink(entity))
            {
                if (!ModelUtil.isSpecial(entity) && myOptions.isSatisfy(entity))
                {
                    myNotificator.exportEntity(entity);
                    xmlParent.addLink(createLink(entity));
                }
                return;
            }
            if (!myOptions.isSatisfy(entity))
            {
                return;
            }
            if (ModelUtil.isPackage(entity))
            {
                if (xmlParent is Package)
                {
                    myNotificator.exportEntity(entity);
                    Package package = new Package();
                    package.setId(new XSString(ModelUtil.getID(entity)));
                    setName(package, entity);
                    package.setIsImported(new XSBoolean(entity.getPropertyValue(XMLPropertySet.IMPORTED) != null));
                    ((Package)xmlParent).addPackage(package);
                    exportProperties(entity, package);
                    exportContents(entity, package);
                }
            }
            else if (ModelUtil.isClassifier(entity))
            {
                if (xmlParent is Package || xmlParent is Classifier || xmlParent is DesignElement)
                {
                    myNotificator.exportEntity(entity);
                    Classifier classifier = createClassifier(entity, xmlParent);
                    exportContents(entity, classifier);
                    exportGeneralizations(entity, classifier);
                }
            }
            else if (ModelUtil.isMethod(entity))
            {
                if (xmlParent is Classifier)
                {
                    myNotificator.exportEntity(entity);
                    ((Classifier)xmlParent).addMethod(createMethod(entity));
                }
            }
            else if (ModelUtil.isAttribute(entity))
            {
                if (xmlParent is Classifier)
                {
                    myNotificator.exportEntity(entity);
                    ((Classifier)xmlParent).addField(createField(entity));
                }
            }
            else if (ModelUtil.isDesignElement(entity))
            {
                if (xmlParent is Package || xmlParent is DesignElement)
                {
                    myNotificator.exportEntity(entity);
                    DesignElement element = new DesignElement();
                    element.setId(new XSString(ModelUtil.getID(entity)));
                    element.setMetaclass(new ElementMetaclass(entity));
                    setName(element, entity);
                    element.setIsShortcut(new XSBoolean(entity.getPropertyValue(XMLPropertySet.SHORTCUT) != null));
                    if (xmlParent is Package)
                    {
                        ((Package)xmlParent).addDesignElement(element);
                    }
                    else
                    {
                        ((DesignElement)xmlParent).addDesignElement(element);
                    }
                    exportProperties(entity, element);
                    exportContents(entity, element);
                }
            }
        }

        private Classifier createClassifier(Entity entity, XMLEntity xmlParent)
        {
            Classifier classifier = new Classifier();
            classifier.setId(new XSString(ModelUtil.getID(entity)));
            setName(classifier, entity);
            classifier.setType(new ClassifierType(classifierType(entity)));
            classifier.setVisibility(new Visibility(Visibility.getStringValue(entity.getPropertyValue(XMLPropertySet.VISIBILTY))));
            classifier.setIsStatic(new XSBoolean("true".Equals(entity.getPropertyValue(XMLPropertySet.STATIC))));
            classifier.setIsImported(new XSBoolean(entity.getPropertyValue(XMLPropertySet.IMPORTED) != null));
            if (xmlParent is Package)
            {
                ((Package)xmlParent).addClassifier(classifier);
            }
            else if (xmlParent is Classifier)
            {
                ((Classifier)xmlParent).addClassifier(classifier);
            }
            else
            {
                ((DesignElement)xmlParent).addClassifier(classifier);
            }
            exportTemplate(entity, classifier, xmlParent);
            if (ModelUtil.isDelegate(entity))
            {
                // A delegate carries the signature of the method it stands for.
                TypedElement[] parameters = ModelUtil.getParameters(entity);
                for (int i = 0; parameters != null && i < parameters.Length; i++)
                {
                    classifier.addParameter(parameters[i]);
                }
                classifier.setReturnType(ModelUtil.fillTypedElement(entity.getModel(), entity, XMLPropertySet.RETURN_TYPE, null, "ReturnType", entity));
                classifier.setIsSubroutine(new XSBoolean(ModelUtil.isSubroutine(entity)));
            }
            exportProperties(entity, classifier);
            return classifier;
        }

        private static String classifierType(Entity entity)
        {
            String metatype = ModelUtil.metatype(entity);
            if ("mt:Interface".Equals(metatype) || "mt:design:Interface".Equals(metatype))
                return ClassifierType.INTERFACE;
            if ("mt:Enum".Equals(metatype))
                return ClassifierType.ENUM;
            if ("mt:Struct".Equals(metatype))
                return ClassifierType.STRUCT;
            if ("mt:Union".Equals(metatype))
                return ClassifierType.UNION;
            if ("mt:Delegate".Equals(metatype) || ModelUtil.isDelegate(entity))
                return ClassifierType.DELEGATE;
            if ("mt:Module".Equals(metatype))
                return ClassifierType.MODULE;
            if ("mt:Typedef".Equals(metatype))
                return ClassifierType.TYPEDEF;
            return ClassifierType.CLASS;
        }

        /// <summary>
        /// Formal generic parameters become TemplateParameter children. A classifier whose
        /// parameters are bound to actual types is an instantiation, recorded once in the
        /// enclosing package.
        /// </summary>
        private void exportTemplate(Entity entity, Classifier classifier, XMLEntity xmlParent)
        {
            PropertyEnumeration parameters = entity.properties("$generic_parameters");
            if (parameters == null)
            {
                return;
            }
            if (ModelUtil.isInstantiation(entity))
            {
                if (!(xmlParent is Package))
                {
                    return;
                }
                TemplateInstantiation instantiation = new TemplateInstantiation();
                instantiation.setId(new XSString(ModelUtil.getID(entity.properties("$generic_parameters"), entity)));
                instantiation.setInstantiatedTemplate(new XSString(ModelUtil.getID(entity)));
                while (parameters.hasMoreElements())
                {
                    PropertyMap subproperties = parameters.next().getSubproperties();
                    TemplateInstantiationParameter parameter = new TemplateInstantiationParameter();
                    parameter.setParamName(new XSString(subproperties.getPropertyValue("$g$name")));
                    parameter.setTypeName(new XSString(subproperties.getPropertyValue("$g$spec")));
                    instantiation.addParameter(parameter);
                }
                ((Package)xmlParent).addInstantiation(instantiation);
                return;
            }
            ArrayList names = new ArrayList();
            while (parameters.hasMoreElements())
            {
                String name = parameters.next().getSubproperties().getPropertyValue("$g$name");
                if (name != null && !names.Contains(name))
                {
                    names.Add(name);
                    TemplateParameter parameter = new TemplateParameter();
                    parameter.setParamName(new XSString(name));
                    classifier.addTemplateParameter(parameter);
                }
            }
        }

        /// <summary>
        /// Extends comes before Implements, which the Classifier writer appends last.
        /// </summary>
        private void exportGeneralizations(Entity entity, Classifier classifier)
        {
            exportGeneralizations(entity, classifier, XMLPropertySet.EXTENDS, Generalization.EXTENDS);
            exportGeneralizations(entity, classifier, XMLPropertySet.IMPLEMENTS, Generalization.IMPLEMENTS);
        }

        private void exportGeneralizations(Entity entity, Classifier classifier, String propertyName, String elementName)
        {
            PropertyEnumeration supertypes = entity.properties(propertyName);
            while (supertypes != null && supertypes.hasMoreElements())
            {
                String value = supertypes.next().getValue();
                if (value == null || value.Length == 0)
                {
                    continue;
                }
                Generalization generalization = new Generalization(elementName);
                generalization.setFNref(new XSString(value));
                Entity supertype = ModelUtil.findEntity(value);
                if (supertype != null)
                {
                    generalization.setIdref(new XSString(ModelUtil.getID(supertype)));
                }
                if (Generalization.EXTENDS.Equals(elementName))
                {
                    classifier.addExtends(generalization);
                }
                else
                {
                    classifier.addImplements(generalization);
                }
            }
        }

        private Method createMethod(Entity entity)
        {
            Method method = new Method();
            method.setId(new XSString(ModelUtil.getID(entity)));
            setName(method, entity);
            method.setVisibility(new Visibility(Visibility.getStringValue(entity.getPropertyValue(XMLPropertySet.VISIBILTY))));
            bool constructor = ModelUtil.isConstructor(entity);
            method.setIsConstructor(new XSBoolean(constructor));
            method.setIsIndexer(new XSBoolean(ModelUtil.isIndexer(entity)));
            method.setIsOperator(new XSBoolean(ModelUtil.isOperator(entity)));
            method.setIsSubroutine(new XSBoolean(ModelUtil.isSubroutine(entity)));
            TypedElement[] parameters = ModelUtil.getParameters(entity);
            for (int i = 0; parameters != null && i < parameters.Length; i++)
            {
                method.addParameter(parameters[i]);
            }
            if (!constructor)
            {
                method.setReturnType(ModelUtil.fillTypedElement(entity.getModel(), entity, XMLPropertySet.RETURN_TYPE, null, "ReturnType", entity));
            }
            exportProperties(entity, method);
            return method;
        }

        private Field createField(Entity entity)
        {
            String metaclass = ModelUtil.metaclass(entity);
            String elementName = Field.FIELD;
            if ("Port20".Equals(metaclass))
                elementName = Field.PORT;
            else if ("Part20".Equals(metaclass))
                elementName = Field.PART;
            else if ("CollaborationOccurrence20".Equals(metaclass))
                elementName = Field.COLL;
            Field field = new Field(elementName);
            ModelUtil.fillTypedElement(entity.getModel(), entity, XMLPropertySet.TYPE, field, elementName, entity.getParent());
            field.setVisibility(new Visibility(Visibility.getStringValue(entity.getPropertyValue(XMLPropertySet.VISIBILTY))));
            field.setIsProperty(new XSBoolean(ModelUtil.isProperty(entity)));
            field.setIsEvent(new XSBoolean(ModelUtil.isEvent(entity)));
            exportProperties(entity, field);
            return field;
        }

        private Schema.Link createLink(Entity entity)
        {
            Schema.Link link = new Schema.Link();
            link.setId(new XSString(ModelUtil.getID(entity)));
            link.setMetaclass(new LinkMetaclass(entity));
            Element destination = entity.Destination;
            if (destination != null)
            {
                String targetName = ModelUtil.name(destination);
                if (targetName != null)
                {
                    link.setTargetName(new XSString(targetName));
                }
                link.setIdref(new XSString(ModelUtil.getID(destination)));
            }
            exportProperties(entity, link);
            return link;
        }

        private Diagram createDiagram(ReferenceCollection diagram)
        {
            Diagram xmlDiagram = new Diagram();
            xmlDiagram.setId(new XSString(ModelUtil.getID(diagram)));
            String name = ModelUtil.name(diagram);
            if (name != null)
            {
                xmlDiagram.setName(new XSString(name));
            }
            xmlDiagram.setMetaclass(new DiagramMetaclass(diagram));
            if (diagram.hasProperty(XMLPropertySet.FILE))
            {
                xmlDiagram.setFilename(new XSString(ModelUtil.getFilename(diagram)));
            }
            ReferenceEnumeration references = diagram.references();
            while (references.hasMoreElements())
            {
                Reference reference = references.next();
                Entity entity = reference.getEntity();
                if (entity == null)
                {
                    continue;
                }
                if (ModelUtil.isLink(entity))
                {
                    if (!ModelUtil.isSpecial(entity))
                    {
                        xmlDiagram.addLink(createLink(entity));
                    }
                }
                else
                {
                    xmlDiagram.addDiagramReference(createDiagramReference(reference, entity));
                }
            }
            exportProperties(diagram, xmlDiagram);
            return xmlDiagram;
        }

        private DiagramReference createDiagramReference(Reference reference, Entity entity)
        {
            DiagramReference xmlReference = new DiagramReference();
            xmlReference.setId(new XSString(ModelUtil.getID(reference)));
            xmlReference.setElement(new XSString(ModelUtil.getID(entity)));
            xmlReference.setMetaclass(new ElementMetaclass(entity));
            xmlReference.setIsShortcut(new XSBoolean(reference.getPropertyValue(XMLPropertySet.SHORTCUT) != null));
            ReferenceEnumeration nested = reference.references();
            while (nested != null && nested.hasMoreElements())
            {
                Reference child = nested.next();
                Entity childEntity = child.getEntity();
                if (childEntity != null && !ModelUtil.isLink(childEntity))
                {
                    xmlReference.addDiagramReference(createDiagramReference(child, childEntity));
                }
            }
            return xmlReference;
        }

        private static void setName(XMLNode node, Element element)
        {
            String name = ModelUtil.name(element);
            if (name == null)
            {
                return;
            }
            if (node is Package)
                ((Package)node).setName(new XSString(name));
            else if (node is Classifier)
                ((Classifier)node).setName(new XSString(name));
            else if (node is Method)
                ((Method)node).setName(new XSString(name));
            else if (node is DesignElement)
                ((DesignElement)node).setName(new XSString(name));
        }

        /// <summary>
        /// Documentation properties and hyperlinks of the element, as Property children.
        /// </summary>
        private void exportProperties(Element element, XMLEntity xmlEntity)
        {
            for (int i = 0; i < DOCUMENTATION_PROPERTIES.Length; i++)
            {
                String propertyName = DOCUMENTATION_PROPERTIES[i];
                if (!element.hasProperty(propertyName))
                {
                    continue;
                }
                addProperties(xmlEntity, PropertyUtil.getProperties(propertyName, values(element, propertyName, false)));
            }
            if (element.hasProperty(XMLPropertySet.HYPERLINK))
            {
                addProperties(xmlEntity, PropertyUtil.getProperties("hyperlinks", values(element, XMLPropertySet.HYPERLINK, true)));
            }
        }

        /// <summary>
        /// A property given more than once (or hyperlinks, always) is handed on as a string array,
        /// otherwise as its value.
        /// </summary>
        private static Object values(Element element, String propertyName, bool asArray)
        {
            PropertyEnumeration properties = element.properties(propertyName);
            if (!asArray && (properties == null || properties.getCount() <= 1))
            {
                return element.getPropertyValue(propertyName);
            }
            ArrayList values = new ArrayList();
            while (properties != null && properties.hasMoreElements())
            {
                String value = properties.next().getValue();
                if (value != null)
                {
                    values.Add(value);
                }
            }
            return (String[])values.ToArray(typeof(String));
        }

        private static void addProperties(XMLEntity xmlEntity, Schema.Property[] properties)
        {
            for (int i = 0; properties != null && i < properties.Length; i++)
            {
                xmlEntity.addProperty(properties[i]);
            }
        }
    }
}
