/*
 * Declares the metadata for each element kind of a class-diagram model: project, package,
 * diagrams, classifiers, their members, and the links between them. Each class does all its work
 * in its constructor. It passes its KnownIDs identifiers to a MetaData, NodeMetaData,
 * DiagramMetaData or LinkMetaData base. It then calls addChild for each kind it may contain and
 * addOutgoing for each link kind it may start, with the kinds that link may end on. addSelfLink
 * marks a link that may return to its own element. Kinds refer to one another only through
 * identifier strings, so every listed identifier must equal the one its own class passes to its
 * base.
 */
using System;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.ModelPerformers.Link;
using Elrevia.Together.OpenAPI3;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.Diagram;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.DiagramClass.ModelPerformers.Link;

namespace Elrevia.Together.DiagramClass.ModelPerformers
{
  /// <summary>
  /// Top-level container: it takes a category identifier, unlike the other kinds, and ends its base
  /// call with a false flag. It lists the nestable kinds but starts no links.
  /// </summary>
  public class ProjectData : MetaData
  {
    public ProjectData() :
      base(KnownIDs.CATEGORY_PROJECT, KnownIDs.MF_PROJECT, KnownIDs.MT_PROJECT, "Project", "Project", false)
    {
      addChild(KnownIDs.RC_ASSOCIATION_CLASS);
      addChild(KnownIDs.RC_ASSOCIATION_CLASS_LINK_ASPECT);
      addChild(KnownIDs.RC_CLASS);
      addChild(KnownIDs.RC_INTERFACE);
      addChild(KnownIDs.RC_DISP_INTERFACE);
      addChild(KnownIDs.RC_NAMESPACE);
      addChild(KnownIDs.RC_STRUCT);
      addChild(KnownIDs.RC_ENUM);
      addChild(KnownIDs.RC_DELEGATE);
      addChild(KnownIDs.CONSTRAINT);
      addChild(KnownIDs.OBJECT);
      addChild(KnownIDs.NOTE);
      addChild(KnownIDs.IMAGE_NODE);
    }
  }

  /// <summary>
  /// The package registers itself as RC_NAMESPACE, the same identifier it lists as a child, so
  /// packages nest in packages. It accepts RC_MODULE and RC_TYPEDEF children, which the project
  /// does not.
  /// </summary>
  public class PackageData : NodeMetaData
  {

    public PackageData() :
    base(KnownIDs.MF_NAMESPACE, KnownIDs.MT_NAMESPACE, "Package", KnownIDs.RC_NAMESPACE)
    {
      addChild(KnownIDs.RC_ASSOCIATION_CLASS);
      addChild(KnownIDs.RC_ASSOCIATION_CLASS_LINK_ASPECT);
      addChild(KnownIDs.RC_CLASS);
      addChild(KnownIDs.RC_INTERFACE);
      addChild(KnownIDs.RC_DISP_INTERFACE);
      addChild(KnownIDs.RC_NAMESPACE);
      addChild(KnownIDs.RC_STRUCT);
      addChild(KnownIDs.RC_ENUM);
      addChild(KnownIDs.RC_DELEGATE);
      addChild(KnownIDs.RC_MODULE);
      addChild(KnownIDs.RC_TYPEDEF);
      addChild(KnownIDs.CONSTRAINT);
      addChild(KnownIDs.OBJECT);
      addChild(KnownIDs.NOTE);
      addChild(KnownIDs.IMAGE_NODE);

      // Any element placed in a package can be a design-dependency target of the package itself;
      // RC_TYPEDEF is absent here, while ClassData's list of the same link includes it.
      addOutgoing(KnownIDs.RC_DESIGN_DEPENDENCY_LINK,
        KnownIDs.RC_CLASS,
        KnownIDs.RC_INTERFACE,
        KnownIDs.OBJECT,
        KnownIDs.RC_NAMESPACE,
        KnownIDs.RC_STRUCT,
        KnownIDs.RC_ENUM,
        KnownIDs.RC_DELEGATE,
        KnownIDs.RC_MODULE,
        KnownIDs.RC_ASSOCIATION_CLASS);
      addOutgoing(KnownIDs.NOTE_LINK, KnownIDs.NOTE);
      // The image link is the only one registered with two target kinds, an image point or an
      // image node; the note link that precedes it reaches notes only.
      addOutgoing(KnownIDs.IMAGE_LINK, KnownIDs.IMAGE_POINT, KnownIDs.IMAGE_NODE);
    }
  }

  /// <summary>
  /// The root diagram's children mix classifier identifiers with diagram kinds.
  /// </summary>
  public class DefaultClassDiagramData : DiagramMetaData
  {
    public DefaultClassDiagramData() :
      base(KnownIDs.MF_DEFAULT_DIAGRAM, KnownIDs.MT_DEFAULT_CLASS_DIAGRAM, "Package Diagram", "Package Diagram")
    {
      addChild(KnownIDs.RC_ASSOCIATION_CLASS);
      addChild(KnownIDs.RC_ASSOCIATION_CLASS_LINK_ASPECT);
      addChild(KnownIDs.RC_CLASS);
      addChild(KnownIDs.RC_INTERFACE);
      addChild(KnownIDs.RC_DISP_INTERFACE);
      addChild(KnownIDs.RC_DELEGATE);
      addChild(KnownIDs.RC_ENUM);
      addChild(KnownIDs.RC_STRUCT);
      addChild(KnownIDs.RC_NAMESPACE);
      addChild(KnownIDs.RC_TYPEDEF);
      // KnownIDs.MT_CLASS_DIAGRAM_NAME is the value ClassDiagramData passes as both of its names,
      // so class diagrams can sit under this diagram.
      addChild(KnownIDs.MT_CLASS_DIAGRAM_NAME);
      // These diagram kinds are plain string literals rather than KnownIDs constants, so renaming
      // one of them elsewhere has to be repeated here by hand.
      addChild("Activity Diagram");
      addChild("Component Diagram");
      addChild("Deployment Diagram");
      addChild("State Diagram");
      addChild("Use Case Diagram");
      addChild(KnownIDs.RC_SEQ_DIAGRAM);
      addChild(KnownIDs.RC_COLLAB_DIAGRAM);
    }
  }
  /// <summary>
  /// Passes null where the other diagram passes KnownIDs.MF_DEFAULT_DIAGRAM, and registers no
  /// children of its own.
  /// </summary>
  public class ClassDiagramData : DiagramMetaData
  {
    public ClassDiagramData() :
      base(null, KnownIDs.MT_CLASS_DIAGRAM, KnownIDs.MT_CLASS_DIAGRAM_NAME, KnownIDs.MT_CLASS_DIAGRAM_NAME)
    {
    }
  }

  /// <summary>
  /// Uses the single-argument base with the literal "Object", while the other kinds list
  /// KnownIDs.OBJECT; an object can contain nothing and starts only design-dependency links.
  /// </summary>
  public class ObjectData : NodeMetaData
  {
    public ObjectData()
    : base("Object")
    {
      addOutgoing(KnownIDs.RC_DESIGN_DEPENDENCY_LINK,
        KnownIDs.RC_CLASS,
        KnownIDs.RC_ASSOCIATION_CLASS,
        KnownIDs.RC_INTERFACE,
        KnownIDs.RC_NAMESPACE,
        "Object",
        KnownIDs.RC_STRUCT,
        KnownIDs.RC_DELEGATE,
        KnownIDs.RC_MODULE,
        KnownIDs.RC_ENUM);
    }
  }

  /// <summary>
  /// The fullest classifier: nested types, every member kind including destructors, and five link
  /// kinds besides notes and images.
  /// </summary>
  public class ClassData : NodeMetaData
  {

    public ClassData() :
    base(KnownIDs.MF_CLASSIFIER, KnownIDs.MT_CLASS, "Class", KnownIDs.RC_CLASS)
    {
      addChild(KnownIDs.RC_ASSOCIATION_CLASS);
      addChild(KnownIDs.RC_ASSOCIATION_CLASS_LINK_ASPECT);
      addChild(KnownIDs.RC_CLASS);
      addChild(KnownIDs.RC_INTERFACE);
      addChild(KnownIDs.RC_STRUCT);
      addChild(KnownIDs.RC_ENUM);
      addChild(KnownIDs.RC_DELEGATE);
      addChild(KnownIDs.RC_ATTRIBUTE);
      addChild(KnownIDs.RC_PURE_ATTRIBUTE);
      addChild(KnownIDs.RC_OPERATION);
      addChild(KnownIDs.RC_OPERATOR);
      addChild(KnownIDs.RC_CONSTRUCTOR);
      addChild(KnownIDs.RC_DESTRUCTOR);
      addChild(KnownIDs.RC_PROPERTY);
      addChild(KnownIDs.RC_EVENT);
      addChild(KnownIDs.RC_INDEXER);

      // Generalization may end on a class, interface, association class or typedef; a struct, enum
      // or delegate is not a valid parent here.
      addOutgoing(KnownIDs.RC_GENERALIZATION_LINK,
        KnownIDs.RC_CLASS,
        KnownIDs.RC_INTERFACE,
        KnownIDs.RC_ASSOCIATION_CLASS,
        KnownIDs.RC_TYPEDEF);
      // Implementation accepts the same four kinds as generalization, listed in a different order.
      addOutgoing(KnownIDs.RC_IMPLEMENTATION_LINK,
        KnownIDs.RC_INTERFACE,
        KnownIDs.RC_CLASS,
        KnownIDs.RC_ASSOCIATION_CLASS,
        KnownIDs.RC_TYPEDEF);
      addOutgoing(KnownIDs.RC_ASSOCIATION_LINK,
        KnownIDs.RC_CLASS,
        KnownIDs.RC_INTERFACE,
        KnownIDs.RC_STRUCT,
        KnownIDs.RC_ENUM,
        KnownIDs.RC_DELEGATE,
        KnownIDs.RC_ASSOCIATION_CLASS,
        KnownIDs.RC_TYPEDEF);
      // Design dependency and the source-code dependency below share one list of ten target kinds,
      // including objects and namespaces.
      addOutgoing(KnownIDs.RC_DESIGN_DEPENDENCY_LINK,
        KnownIDs.RC_CLASS,
        KnownIDs.RC_INTERFACE,
        KnownIDs.OBJECT,
        KnownIDs.RC_NAMESPACE,
        KnownIDs.RC_STRUCT,
        KnownIDs.RC_ENUM,
        KnownIDs.RC_DELEGATE,
        KnownIDs.RC_MODULE,
        KnownIDs.RC_ASSOCIATION_CLASS,
        KnownIDs.RC_TYPEDEF);
      addOutgoing(KnownIDs.RC_SCDEPENDENCY_LINK,
        KnownIDs.RC_CLASS,
        KnownIDs.RC_INTERFACE,
        KnownIDs.OBJECT,
        KnownIDs.RC_NAMESPACE,
        KnownIDs.RC_STRUCT,
        KnownIDs.RC_ENUM,
        KnownIDs.RC_DELEGATE,
        KnownIDs.RC_MODULE,
        KnownIDs.RC_ASSOCIATION_CLASS,
        KnownIDs.RC_TYPEDEF);
      addOutgoing(KnownIDs.NOTE_LINK, KnownIDs.NOTE);
      addOutgoing(KnownIDs.IMAGE_LINK, KnownIDs.IMAGE_POINT, KnownIDs.IMAGE_NODE);

      // The self link is registered separately from addOutgoing, so a class may associate with
      // itself as well as with the kinds listed above.
      addSelfLink(KnownIDs.RC_ASSOCIATION_LINK);
    }
  }

  /// <summary>
  /// Identical to ClassData in children and links, and shares its MF_CLASSIFIER and MT_CLASS
  /// identifiers; it differs only in its own kind and in the extra connector link at the end.
  /// </summary>
  public class AssociationClassData : NodeMetaData
  {

    public AssociationClassData() :
      base(KnownIDs.MF_CLASSIFIER, KnownIDs.MT_CLASS, "AssociationClass", KnownIDs.RC_ASSOCIATION_CLASS)
    {
      addChild(KnownIDs.RC_ASSOCIATION_CLASS);
      addChild(KnownIDs.RC_ASSOCIATION_CLASS_LINK_ASPECT);
      addChild(KnownIDs.RC_CLASS);
      addChild(KnownIDs.RC_INTERFACE);
      addChild(KnownIDs.RC_STRUCT);
      addChild(KnownIDs.RC_ENUM);
      addChild(KnownIDs.RC_DELEGATE);
      addChild(KnownIDs.RC_ATTRIBUTE);
      addChild(KnownIDs.RC_PURE_ATTRIBUTE);
      addChild(KnownIDs.RC_OPERATION);
      addChild(KnownIDs.RC_OPERATOR);
      addChild(KnownIDs.RC_CONSTRUCTOR);
      addChild(KnownIDs.RC_DESTRUCTOR);
      addChild(KnownIDs.RC_PROPERTY);
      addChild(KnownIDs.RC_EVENT);
      addChild(KnownIDs.RC_INDEXER);

      addOutgoing(KnownIDs.RC_GENERALIZATION_LINK,
        KnownIDs.RC_CLASS,
        KnownIDs.RC_INTERFACE,
        KnownIDs.RC_ASSOCIATION_CLASS,
        KnownIDs.RC_TYPEDEF);
      addOutgoing(KnownIDs.RC_IMPLEMENTATION_LINK,
        KnownIDs.RC_INTERFACE,
        KnownIDs.RC_CLASS,
        KnownIDs.RC_ASSOCIATION_CLASS,
        KnownIDs.RC_TYPEDEF);
      addOutgoing(KnownIDs.RC_ASSOCIATION_LINK,
        KnownIDs.RC_CLASS,
        KnownIDs.RC_INTERFACE,
        KnownIDs.RC_STRUCT,
        KnownIDs.RC_ENUM,
        KnownIDs.RC_DELEGATE,
        KnownIDs.RC_ASSOCIATION_CLASS,
        KnownIDs.RC_TYPEDEF);
      addOutgoing(KnownIDs.RC_DESIGN_DEPENDENCY_LINK,
        KnownIDs.RC_CLASS,
        KnownIDs.RC_INTERFACE,
        KnownIDs.OBJECT,
        KnownIDs.RC_NAMESPACE,
        KnownIDs.RC_STRUCT,
        KnownIDs.RC_ENUM,
        KnownIDs.RC_DELEGATE,
        KnownIDs.RC_MODULE,
        KnownIDs.RC_ASSOCIATION_CLASS,
        KnownIDs.RC_TYPEDEF);
      addOutgoing(KnownIDs.RC_SCDEPENDENCY_LINK,
        KnownIDs.RC_CLASS,
        KnownIDs.RC_INTERFACE,
        KnownIDs.OBJECT,
        KnownIDs.RC_NAMESPACE,
        KnownIDs.RC_STRUCT,
        KnownIDs.RC_ENUM,
        KnownIDs.RC_DELEGATE,
        KnownIDs.RC_MODULE,
        KnownIDs.RC_ASSOCIATION_CLASS,
        KnownIDs.RC_TYPEDEF);
      addOutgoing(KnownIDs.NOTE_LINK, KnownIDs.NOTE);
      addOutgoing(KnownIDs.IMAGE_LINK, KnownIDs.IMAGE_POINT, KnownIDs.IMAGE_NODE);
      // The connector may end only on the link-aspect kind; its single target is passed as an
      // explicit array instead of as a separate argument.
      addOutgoing(KnownIDs.RC_ASSOC_CLASS_CONNECTOR_LINK_ASPECT, new string[] { KnownIDs.RC_ASSOCIATION_CLASS_LINK_ASPECT });

      addSelfLink(KnownIDs.RC_ASSOCIATION_LINK);
    }
  }

  /// <summary>
  /// Takes class members and nested types but not nested association classes or aspects, ends its
  /// base call with true like the other aspect kinds, and is the only kind that starts
  /// association-end links.
  /// </summary>
  class AssociationClassLinkAspectData : NodeMetaData
  {

    public AssociationClassLinkAspectData() :
    base(KnownIDs.MF_CLASSIFIER, KnownIDs.MT_CLASS, "AssociationClassLinkAspect", KnownIDs.RC_ASSOCIATION_CLASS_LINK_ASPECT, true)
    {
      addChild(KnownIDs.RC_CLASS);
      addChild(KnownIDs.RC_INTERFACE);
      addChild(KnownIDs.RC_STRUCT);
      addChild(KnownIDs.RC_ENUM);
      addChild(KnownIDs.RC_DELEGATE);
      addChild(KnownIDs.RC_ATTRIBUTE);
      addChild(KnownIDs.RC_PURE_ATTRIBUTE);
      addChild(KnownIDs.RC_OPERATION);
      addChild(KnownIDs.RC_OPERATOR);
      addChild(KnownIDs.RC_CONSTRUCTOR);
      addChild(KnownIDs.RC_DESTRUCTOR);
      addChild(KnownIDs.RC_PROPERTY);
      addChild(KnownIDs.RC_EVENT);
      addChild(KnownIDs.RC_INDEXER);

      addOutgoing(KnownIDs.NOTE_LINK, KnownIDs.NOTE);
      addOutgoing(KnownIDs.IMAGE_LINK, KnownIDs.IMAGE_POINT, KnownIDs.IMAGE_NODE);
      // An association end reaches six kinds; association classes, namespaces and objects are not
      // among them.
      addOutgoing(KnownIDs.RC_ASSOCIATION_END_LINK,
        KnownIDs.RC_CLASS,
        KnownIDs.RC_INTERFACE,
        KnownIDs.RC_STRUCT,
        KnownIDs.RC_DELEGATE,
        KnownIDs.RC_ENUM,
        KnownIDs.RC_TYPEDEF);
    }
  }

  /// <summary>
  /// The connector link kind named by the association class's addOutgoing call; it passes the extra
  /// true flag like the link aspect node.
  /// </summary>
  class AssociationClassConnectorLinkData : LinkMetaData
  {

    public AssociationClassConnectorLinkData() :
    base(KnownIDs.MF_ASSOC_CLASS_CONNECT_ASPECT, KnownIDs.MT_ASSOC_CLASS_CONNECT_ASPECT, "AssociationClassConnectorAspect", KnownIDs.RC_ASSOC_CLASS_CONNECTOR_LINK_ASPECT, true)
    {}
  }

  /// <summary>
  /// The link kind started only from AssociationClassLinkAspectData.
  /// </summary>
  class AssociationEndLinkData : LinkMetaData
  {

    public AssociationEndLinkData() :
    base(KnownIDs.MF_ASSOCIATION_LINK_END, KnownIDs.MT_ASSOCIATION_END, "AssociationEnd", KnownIDs.RC_ASSOCIATION_END_LINK)
    {}
  }

  /// <summary>
  /// A constraint is built from the single KnownIDs.CONSTRAINT identifier and is the only kind
  /// whose link may end on individual members as well as classifiers.
  /// </summary>
  class ConstraintData : NodeMetaData
  {

    public ConstraintData() :
      base(KnownIDs.CONSTRAINT)
    {
      // The members covered are attributes, constructors, destructors, enum values, events,
      // indexers, operations and properties; operators, pure attributes and typedefs cannot be
      // constrained.
      addOutgoing(KnownIDs.CONSTRAINT_LINK,
                  KnownIDs.RC_CLASS,
                  KnownIDs.RC_INTERFACE,
                  KnownIDs.RC_STRUCT,
                  KnownIDs.RC_ASSOCIATION_CLASS,
                  KnownIDs.RC_DELEGATE,
                  KnownIDs.RC_ENUM,
                  KnownIDs.RC_MODULE,
                  KnownIDs.RC_ATTRIBUTE,
                  KnownIDs.RC_CONSTRUCTOR,
                  KnownIDs.RC_DESTRUCTOR,
                  KnownIDs.RC_ENUMVALUE,
                  KnownIDs.RC_EVENT,
                  KnownIDs.RC_INDEXER,
                  KnownIDs.RC_OPERATION,
                  KnownIDs.RC_PROPERTY
                  );
    }
  }

  /// <summary>
  /// Delegates share the "Class" name with structs, enums and typedefs but register under
  /// MT_DELEGATE; they contain nothing and start no association links to other kinds.
  /// </summary>
  public class DelegateData : NodeMetaData
  {
    public DelegateData() :
      base(KnownIDs.MF_CLASSIFIER, KnownIDs.MT_DELEGATE, "Class", KnownIDs.RC_DELEGATE)
    {
      addOutgoing(KnownIDs.NOTE_LINK, KnownIDs.NOTE);
      addOutgoing(KnownIDs.IMAGE_LINK, KnownIDs.IMAGE_POINT, KnownIDs.IMAGE_NODE);
      addOutgoing(KnownIDs.RC_DESIGN_DEPENDENCY_LINK,
          KnownIDs.RC_CLASS,
          KnownIDs.RC_INTERFACE,
          KnownIDs.OBJECT,
          KnownIDs.RC_NAMESPACE,
          KnownIDs.RC_STRUCT,
          KnownIDs.RC_ENUM,
          KnownIDs.RC_TYPEDEF,
          KnownIDs.RC_DELEGATE,
          KnownIDs.RC_MODULE,
          KnownIDs.RC_ASSOCIATION_CLASS);
      // Only the self association is registered for delegates.
      addSelfLink(KnownIDs.RC_ASSOCIATION_LINK);
    }
  }

  /// <summary>
  /// Follows ClassData but has no destructor child and starts neither generalization nor
  /// implementation links.
  /// </summary>
  public class StructData : NodeMetaData
  {

    public StructData() :
      base(KnownIDs.MF_CLASSIFIER, KnownIDs.MT_STRUCT, "Class", KnownIDs.RC_STRUCT)
    {
      addChild(KnownIDs.RC_ASSOCIATION_CLASS);
      addChild(KnownIDs.RC_ASSOCIATION_CLASS_LINK_ASPECT);
      addChild(KnownIDs.RC_CLASS);
      addChild(KnownIDs.RC_STRUCT);
      addChild(KnownIDs.RC_INTERFACE);
      addChild(KnownIDs.RC_ENUM);
      addChild(KnownIDs.RC_DELEGATE);
      addChild(KnownIDs.RC_ATTRIBUTE);
      addChild(KnownIDs.RC_PURE_ATTRIBUTE);
      addChild(KnownIDs.RC_OPERATION);
      addChild(KnownIDs.RC_OPERATOR);
      addChild(KnownIDs.RC_CONSTRUCTOR);
      addChild(KnownIDs.RC_PROPERTY);
      addChild(KnownIDs.RC_EVENT);
      addChild(KnownIDs.RC_INDEXER);

      addOutgoing(KnownIDs.RC_ASSOCIATION_LINK,
        KnownIDs.RC_CLASS,
        KnownIDs.RC_INTERFACE,
        KnownIDs.RC_STRUCT,
        KnownIDs.RC_ENUM,
        KnownIDs.RC_DELEGATE,
        KnownIDs.RC_ASSOCIATION_CLASS,
        KnownIDs.RC_TYPEDEF);
      addOutgoing(KnownIDs.RC_DESIGN_DEPENDENCY_LINK,
        KnownIDs.RC_CLASS,
        KnownIDs.RC_INTERFACE,
        KnownIDs.OBJECT,
        KnownIDs.RC_NAMESPACE,
        KnownIDs.RC_STRUCT,
        KnownIDs.RC_ENUM,
        KnownIDs.RC_DELEGATE,
        KnownIDs.RC_MODULE,
        KnownIDs.RC_ASSOCIATION_CLASS,
        KnownIDs.RC_TYPEDEF);
      addOutgoing(KnownIDs.RC_SCDEPENDENCY_LINK,
        KnownIDs.RC_CLASS,
        KnownIDs.RC_INTERFACE,
        KnownIDs.OBJECT,
        KnownIDs.RC_NAMESPACE,
        KnownIDs.RC_STRUCT,
        KnownIDs.RC_ENUM,
        KnownIDs.RC_DELEGATE,
        KnownIDs.RC_MODULE,
        KnownIDs.RC_ASSOCIATION_CLASS,
        KnownIDs.RC_TYPEDEF);
      addOutgoing(KnownIDs.NOTE_LINK, KnownIDs.NOTE);
      addOutgoing(KnownIDs.IMAGE_LINK, KnownIDs.IMAGE_POINT, KnownIDs.IMAGE_NODE);

      addSelfLink(KnownIDs.RC_ASSOCIATION_LINK);
    }
  }

  /// <summary>
  /// Enum values are the only children, and the design dependency is the only structural link an
  /// enum starts.
  /// </summary>
  public class EnumData : NodeMetaData
  {

    public EnumData() :
      base(KnownIDs.MF_CLASSIFIER, KnownIDs.MT_ENUM, "Class", KnownIDs.RC_ENUM)
    {
      addChild(KnownIDs.RC_ENUMVALUE);

      addOutgoing(KnownIDs.NOTE_LINK, KnownIDs.NOTE);
      addOutgoing(KnownIDs.IMAGE_LINK, KnownIDs.IMAGE_POINT, KnownIDs.IMAGE_NODE);
      addOutgoing(KnownIDs.RC_DESIGN_DEPENDENCY_LINK,
        KnownIDs.RC_CLASS,
        KnownIDs.RC_INTERFACE,
        KnownIDs.OBJECT,
        KnownIDs.RC_NAMESPACE,
        KnownIDs.RC_STRUCT,
        KnownIDs.RC_ENUM,
        KnownIDs.RC_TYPEDEF,
        KnownIDs.RC_DELEGATE,
        KnownIDs.RC_MODULE,
        KnownIDs.RC_ASSOCIATION_CLASS);
    }
  }

  /// <summary>
  /// Interfaces hold operations, properties, events, indexers and pure attributes, but no fields or
  /// nested types.
  /// </summary>
  public class InterfaceData : NodeMetaData
  {

    public InterfaceData() :
      base(KnownIDs.MF_CLASSIFIER, KnownIDs.MT_INTERFACE, "Interface", KnownIDs.RC_INTERFACE)
    {
      addChild(KnownIDs.RC_OPERATION);
      addChild(KnownIDs.RC_PROPERTY);
      addChild(KnownIDs.RC_EVENT);
      addChild(KnownIDs.RC_INDEXER);
      addChild(KnownIDs.RC_PURE_ATTRIBUTE);

      // Both inheritance links are limited to interfaces and typedefs; an interface cannot inherit
      // from or implement a class.
      addOutgoing(KnownIDs.RC_GENERALIZATION_LINK,
        KnownIDs.RC_INTERFACE,
        KnownIDs.RC_TYPEDEF);
      addOutgoing(KnownIDs.RC_IMPLEMENTATION_LINK,
        KnownIDs.RC_INTERFACE,
        KnownIDs.RC_TYPEDEF);
      addOutgoing(KnownIDs.RC_ASSOCIATION_LINK,
        KnownIDs.RC_INTERFACE,
        KnownIDs.RC_CLASS,
        KnownIDs.RC_STRUCT,
        KnownIDs.RC_DELEGATE,
        KnownIDs.RC_ENUM,
        KnownIDs.RC_ASSOCIATION_CLASS,
        KnownIDs.RC_TYPEDEF);
      addOutgoing(KnownIDs.RC_DESIGN_DEPENDENCY_LINK,
        KnownIDs.RC_CLASS,
        KnownIDs.RC_INTERFACE,
        KnownIDs.OBJECT,
        KnownIDs.RC_NAMESPACE,
        KnownIDs.RC_STRUCT,
        KnownIDs.RC_ENUM,
        KnownIDs.RC_DELEGATE,
        KnownIDs.RC_MODULE,
        KnownIDs.RC_ASSOCIATION_CLASS,
        KnownIDs.RC_TYPEDEF);
      addOutgoing(KnownIDs.RC_SCDEPENDENCY_LINK,
        KnownIDs.RC_CLASS,
        KnownIDs.RC_INTERFACE,
        KnownIDs.OBJECT,
        KnownIDs.RC_NAMESPACE,
        KnownIDs.RC_STRUCT,
        KnownIDs.RC_ENUM,
        KnownIDs.RC_DELEGATE,
        KnownIDs.RC_MODULE,
        KnownIDs.RC_ASSOCIATION_CLASS,
        KnownIDs.RC_TYPEDEF);
      addOutgoing(KnownIDs.NOTE_LINK, KnownIDs.NOTE);
      addOutgoing(KnownIDs.IMAGE_LINK, KnownIDs.IMAGE_POINT, KnownIDs.IMAGE_NODE);
    }
  }

  /// <summary>
  /// Shares the interface's MF and MT identifiers but has its own kind; it takes only operations
  /// and properties, and its design-dependency list omits RC_TYPEDEF.
  /// </summary>
  public class DispInterfaceData : NodeMetaData
  {

    public DispInterfaceData() :
      base(KnownIDs.MF_CLASSIFIER, KnownIDs.MT_INTERFACE, "Interface", KnownIDs.RC_DISP_INTERFACE)
    {
      addChild(KnownIDs.RC_OPERATION);
      addChild(KnownIDs.RC_PROPERTY);
      addOutgoing(KnownIDs.RC_DESIGN_DEPENDENCY_LINK,
        KnownIDs.RC_CLASS,
        KnownIDs.RC_INTERFACE,
        KnownIDs.OBJECT,
        KnownIDs.RC_NAMESPACE,
        KnownIDs.RC_STRUCT,
        KnownIDs.RC_ENUM,
        KnownIDs.RC_DELEGATE,
        KnownIDs.RC_MODULE,
        KnownIDs.RC_ASSOCIATION_CLASS);
      addOutgoing(KnownIDs.NOTE_LINK, KnownIDs.NOTE);
      addOutgoing(KnownIDs.IMAGE_LINK, KnownIDs.IMAGE_POINT, KnownIDs.IMAGE_NODE);
    }
  }

  /// <summary>
  /// A typedef contains nothing; its source-code dependency and design dependency lists hold the
  /// same ten kinds, including typedef itself.
  /// </summary>
  public class TypedefData : NodeMetaData
  {

    public TypedefData()
      : base(KnownIDs.MF_CLASSIFIER, KnownIDs.MT_TYPEDEF, "Class", KnownIDs.RC_TYPEDEF)
    {
      addOutgoing(KnownIDs.RC_SCDEPENDENCY_LINK,
        KnownIDs.RC_CLASS,
        KnownIDs.RC_INTERFACE,
        KnownIDs.OBJECT,
        KnownIDs.RC_NAMESPACE,
        KnownIDs.RC_TYPEDEF,
        KnownIDs.RC_STRUCT,
        KnownIDs.RC_ENUM,
        KnownIDs.RC_DELEGATE,
        KnownIDs.RC_MODULE,
        KnownIDs.RC_ASSOCIATION_CLASS);
      addOutgoing(KnownIDs.RC_DESIGN_DEPENDENCY_LINK,
        KnownIDs.RC_CLASS,
        KnownIDs.RC_INTERFACE,
        KnownIDs.OBJECT,
        KnownIDs.RC_NAMESPACE,
        KnownIDs.RC_TYPEDEF,
        KnownIDs.RC_STRUCT,
        KnownIDs.RC_ENUM,
        KnownIDs.RC_DELEGATE,
        KnownIDs.RC_MODULE,
        KnownIDs.RC_ASSOCIATION_CLASS);
      addOutgoing(KnownIDs.NOTE_LINK,
                   KnownIDs.NOTE);
      addOutgoing(KnownIDs.IMAGE_LINK,
                   KnownIDs.IMAGE_POINT,
                   KnownIDs.IMAGE_NODE);
    }
  }

  /// <summary>
  /// Member kinds are sources of the source-code association link (RC_SCASSOCIATION_LINK, the
  /// same registration class as the classifiers' RC_ASSOCIATION_LINK).
  /// </summary>
  public class OperationData : NodeMetaData
  {

    public OperationData() :
      base(KnownIDs.MF_SOURCE_CODE_OPERATION, KnownIDs.MT_OPERATION, "Operation", KnownIDs.RC_OPERATION)
    {
      // Every member kind that starts this link uses these same seven targets; typedefs,
      // namespaces and objects are not reachable from a member.
      addOutgoing(KnownIDs.RC_SCASSOCIATION_LINK,
        KnownIDs.RC_CLASS,
        KnownIDs.RC_INTERFACE,
        KnownIDs.RC_STRUCT,
        KnownIDs.RC_ENUM,
        KnownIDs.RC_DELEGATE,
        KnownIDs.RC_MODULE,
        KnownIDs.RC_ASSOCIATION_CLASS);
    }
  }

  /// <summary>
  /// Same base pattern and link list as OperationData, registered as RC_OPERATOR.
  /// </summary>
  public class OperatorData : NodeMetaData
  {

    public OperatorData() :
      base(KnownIDs.MF_SOURCE_CODE_OPERATION, KnownIDs.MT_OPERATOR, "Operation", KnownIDs.RC_OPERATOR)
    {
      addOutgoing(KnownIDs.RC_SCASSOCIATION_LINK,
        KnownIDs.RC_CLASS,
        KnownIDs.RC_INTERFACE,
        KnownIDs.RC_STRUCT,
        KnownIDs.RC_ENUM,
        KnownIDs.RC_DELEGATE,
        KnownIDs.RC_MODULE,
        KnownIDs.RC_ASSOCIATION_CLASS);
    }
  }

  /// <summary>
  /// Same link list as OperationData, registered under constructor identifiers.
  /// </summary>
  public class ConstructorData : NodeMetaData
  {

    public ConstructorData() :
      base(KnownIDs.MF_SOURCE_CODE_OPERATION, KnownIDs.MT_CONSTRUCTOR, "Operation", KnownIDs.RC_CONSTRUCTOR)
    {
      addOutgoing(KnownIDs.RC_SCASSOCIATION_LINK,
        KnownIDs.RC_CLASS,
        KnownIDs.RC_INTERFACE,
        KnownIDs.RC_STRUCT,
        KnownIDs.RC_ENUM,
        KnownIDs.RC_DELEGATE,
        KnownIDs.RC_MODULE,
        KnownIDs.RC_ASSOCIATION_CLASS);
    }
  }

  /// <summary>
  /// Same link list as OperationData, registered under destructor identifiers.
  /// </summary>
  public class DestructorData : NodeMetaData
  {

    public DestructorData() :
      base(KnownIDs.MF_SOURCE_CODE_OPERATION, KnownIDs.MT_DESTRUCTOR, "Operation", KnownIDs.RC_DESTRUCTOR)
    {
      addOutgoing(KnownIDs.RC_SCASSOCIATION_LINK,
        KnownIDs.RC_CLASS,
        KnownIDs.RC_INTERFACE,
        KnownIDs.RC_STRUCT,
        KnownIDs.RC_ENUM,
        KnownIDs.RC_DELEGATE,
        KnownIDs.RC_MODULE,
        KnownIDs.RC_ASSOCIATION_CLASS);
    }
  }

  /// <summary>
  /// Enum values start no links; they appear only as an enum's child and as a constraint target.
  /// </summary>
  public class EnumValueData : NodeMetaData
  {

    public EnumValueData() :
      base(KnownIDs.MF_ATTRIBUTE, KnownIDs.MT_ENUM_VALUE, "Attribute", KnownIDs.RC_ENUMVALUE)
    {}
  }

  /// <summary>
  /// Accessors are children of properties, indexers and events, start no links, and pass the extra
  /// true flag.
  /// </summary>
  public class AccessorData : NodeMetaData
  {

    public AccessorData() :
      base(KnownIDs.MF_SOURCE_CODE_OPERATION, KnownIDs.MT_ACCESSOR, "Operation", KnownIDs.RC_ACCESSOR, true)
    {}
  }

  public class AttributeData : NodeMetaData
  {

    public AttributeData() :
      base(KnownIDs.MF_ATTRIBUTE, KnownIDs.MT_ATTRIBUTE, "Attribute", KnownIDs.RC_ATTRIBUTE)
    {
      addOutgoing(KnownIDs.RC_SCASSOCIATION_LINK,
        KnownIDs.RC_CLASS,
        KnownIDs.RC_INTERFACE,
        KnownIDs.RC_STRUCT,
        KnownIDs.RC_ENUM,
        KnownIDs.RC_DELEGATE,
        KnownIDs.RC_MODULE,
        KnownIDs.RC_ASSOCIATION_CLASS);
    }
  }

  /// <summary>
  /// Shares MT_ATTRIBUTE with AttributeData but passes true. It is the only member kind that also
  /// starts source-code dependency links, to the same seven targets as its association link.
  /// </summary>
  public class PureAttributeData : NodeMetaData
  {

    public PureAttributeData() :
      base(KnownIDs.MF_ATTRIBUTE, KnownIDs.MT_ATTRIBUTE, "Attribute", KnownIDs.RC_PURE_ATTRIBUTE, true)
    {
      addOutgoing(KnownIDs.RC_SCASSOCIATION_LINK,
        KnownIDs.RC_CLASS,
        KnownIDs.RC_INTERFACE,
        KnownIDs.RC_STRUCT,
        KnownIDs.RC_ENUM,
        KnownIDs.RC_DELEGATE,
        KnownIDs.RC_MODULE,
        KnownIDs.RC_ASSOCIATION_CLASS);
      addOutgoing(KnownIDs.RC_SCDEPENDENCY_LINK,
        KnownIDs.RC_CLASS,
        KnownIDs.RC_INTERFACE,
        KnownIDs.RC_STRUCT,
        KnownIDs.RC_ENUM,
        KnownIDs.RC_DELEGATE,
        KnownIDs.RC_MODULE,
        KnownIDs.RC_ASSOCIATION_CLASS);
    }
  }

  /// <summary>
  /// Properties hold accessors and start the member-level association link.
  /// </summary>
  public class PropertyData : NodeMetaData
  {

    public PropertyData() :
      base(KnownIDs.MF_ATTRIBUTE, KnownIDs.MT_PROPERTY, "Attribute", KnownIDs.RC_PROPERTY)
    {
      addChild(KnownIDs.RC_ACCESSOR);
      addOutgoing(KnownIDs.RC_SCASSOCIATION_LINK,
        KnownIDs.RC_CLASS,
        KnownIDs.RC_INTERFACE,
        KnownIDs.RC_STRUCT,
        KnownIDs.RC_ENUM,
        KnownIDs.RC_DELEGATE,
        KnownIDs.RC_MODULE,
        KnownIDs.RC_ASSOCIATION_CLASS);
    }
  }

  /// <summary>
  /// Matches PropertyData except for its own meta type and kind.
  /// </summary>
  public class IndexerData : NodeMetaData
  {

    public IndexerData() :
      base(KnownIDs.MF_ATTRIBUTE, KnownIDs.MT_INDEXER, "Attribute", KnownIDs.RC_INDEXER)
    {
      addChild(KnownIDs.RC_ACCESSOR);
      addOutgoing(KnownIDs.RC_SCASSOCIATION_LINK,
        KnownIDs.RC_CLASS,
        KnownIDs.RC_INTERFACE,
        KnownIDs.RC_STRUCT,
        KnownIDs.RC_ENUM,
        KnownIDs.RC_DELEGATE,
        KnownIDs.RC_MODULE,
        KnownIDs.RC_ASSOCIATION_CLASS);
    }
  }

  /// <summary>
  /// Events hold accessors but, unlike properties and indexers, start no links.
  /// </summary>
  public class EventData : NodeMetaData
  {

    public EventData() :
      base(KnownIDs.MF_ATTRIBUTE, KnownIDs.MT_EVENT, "Attribute", KnownIDs.RC_EVENT)
    {
      addChild(KnownIDs.RC_ACCESSOR);
    }
  }

  /// <summary>
  /// Its meta type is the literal "mt:sc:AssociationLink" rather than a KnownIDs constant, and it
  /// registers under RC_SCASSOCIATION_LINK, the kind every member's addOutgoing names.
  /// </summary>
  public class AssociationLinkData : LinkMetaData
  {

    public AssociationLinkData() :
      base(KnownIDs.MF_ASSOCIATION_LINK, "mt:sc:AssociationLink", "Association Link", KnownIDs.RC_SCASSOCIATION_LINK)
    {}
  }

  /// <summary>
  /// Uses the two-argument base, pairing the design-dependency identifier with the source-code
  /// dependency kind that classifiers, typedefs and pure attributes start.
  /// </summary>
  public class ScDependencyLinkData : LinkMetaData
  {

    public ScDependencyLinkData() :
      base(KnownIDs.RC_DESIGN_DEPENDENCY_LINK, KnownIDs.RC_SCDEPENDENCY_LINK)
    {}
  }

  /// <summary>
  /// Link kind for the generalization targets listed by classes, association classes and
  /// interfaces.
  /// </summary>
  public class GeneralizationLinkData : LinkMetaData
  {

    public GeneralizationLinkData() :
      base(KnownIDs.MF_GENERALIZATION_LINK, KnownIDs.MT_GENERALIZATION, "Generalization Link", KnownIDs.RC_GENERALIZATION_LINK)
    {}
  }

  /// <summary>
  /// Link kind for the implementation targets listed by classes, association classes and
  /// interfaces.
  /// </summary>
  public class ImplementationLinkData : LinkMetaData
  {

    public ImplementationLinkData() :
      base(KnownIDs.MF_IMPLEMENTATION_LINK, KnownIDs.MT_IMPLEMENTATION, "Implementation Link", KnownIDs.RC_IMPLEMENTATION_LINK)
    {}
  }
}
