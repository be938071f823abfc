/*
 * Declares the deployment diagram's element, link, diagram and container kinds as metadata, then
 * binds property performers to them. Each metadata constructor names a kind and records three
 * things: which kinds may be nested in it (addChild), which links may start from it and which
 * kinds each may end at (addOutgoing, link kind first, then targets), and which links it may take
 * to itself (addSelfLink). MDModelProvider collects the twelve metadata objects. ModelProvider
 * registers performers keyed by category, property name and element kind. The same kind strings
 * tie both together, so a kind renamed in one place no longer matches the others.
 */
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.ModelBasics.DesignPerformers.PropertyReference;

namespace Elrevia.Together.UMLDiagrams20.DiagramDeployment.ModelPerformers {
  using ModelPerformers = Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers;

  /// <summary>
  /// The project root accepts the five deployment element kinds plus notes as children;
  /// InstanceSpecification20 is not among them.
  /// </summary>
  class ProjectData : MetaData {
    public ProjectData() : base("Category_Project", "mf:Project", "mt:Project", "Project", "Project") {
      addChild("Node20");
      addChild("Device20");
      addChild("ExecutionEnvironment20");
      addChild("Artifact20");
      addChild("DeploymentSpecification20");
      addChild("Note");
    }
  }
  
  /// <summary>
  /// Gives a design package exactly the same six child kinds as ProjectData, so whatever can sit at
  /// the project root can also sit inside a package.
  /// </summary>
  class DesignPackageData : NodeMetaData {
    public DesignPackageData() : base("mf:design:Namespace", "mt:design:Namespace", "Package", "rc:design:Namespace20") {
      addChild("Node20");
      addChild("Device20");
      addChild("ExecutionEnvironment20");
      addChild("Artifact20");
      addChild("DeploymentSpecification20");
      addChild("Note");
    }
  }
  
  /// <summary>
  /// A node can nest further nodes, devices, execution environments and deployment specifications,
  /// but Artifact20 is left out of its child list.
  /// </summary>
  class Node20Data : NodeMetaData {
    public Node20Data()
        : base("Node20", "Node20") {
      addChild("Node20");
      addChild("Device20");
      addChild("ExecutionEnvironment20");
      addChild("DeploymentSpecification20");
      addChild("Note");
      addOutgoing("Note Link", "Note");
      // Each addOutgoing call names the link kind first and its allowed targets after it; here an
      // Image Link may end at either an Image Point or an Image Node.
      addOutgoing("Image Link", "Image Point", "Image Node");
      // The target lists taken from Types20 are shared constants, so widening one of them changes
      // every kind in this file that uses it.
      addOutgoing("Generalization20", UMLDiagrams20.DiagramCommon.Utils.Types20.CLASSIFIERS);
      addOutgoing("Implementation20", "rc:design:Interface20");
      addOutgoing("KernelAssociation20", UMLDiagrams20.DiagramCommon.Utils.Types20.ASSOCIATION_ENDS);
      // A communication path may run to any of the three node kinds or to an instance
      // specification, the same four targets InstanceSpecification20Data allows in return.
      addOutgoing("CommunicationPath20", "Node20", "Device20", "ExecutionEnvironment20", "InstanceSpecification20");
      addOutgoing("ProvidedInterface20", "rc:design:Interface20");
      addOutgoing("RequiredInterface20", "rc:design:Interface20");
      addOutgoing("classifierBehavior", UMLDiagrams20.DiagramCommon.Utils.Types20.BEHAVIOR_CLASSIFIERS);
      // Only these two link kinds are registered as self links, so an association or a
      // communication path may start and end on the same node.
      addSelfLink("KernelAssociation20");
      addSelfLink("CommunicationPath20");
    }
  }

  /// <summary>
  /// Registers the same children, links and self links as Node20Data and
  /// ExecutionEnvironment20Data; the three lists are written out separately, so an edit to one is
  /// not picked up by the others.
  /// </summary>
  class Device20Data : NodeMetaData {
    public Device20Data()
        : base("Device20", "Device20") {
      addChild("Node20");
      addChild("Device20");
      addChild("ExecutionEnvironment20");
      addChild("DeploymentSpecification20");
      addChild("Note");
      addOutgoing("Note Link", "Note");
      addOutgoing("Image Link", "Image Point", "Image Node");
      addOutgoing("Generalization20", UMLDiagrams20.DiagramCommon.Utils.Types20.CLASSIFIERS);
      addOutgoing("Implementation20", "rc:design:Interface20");
      addOutgoing("KernelAssociation20", UMLDiagrams20.DiagramCommon.Utils.Types20.ASSOCIATION_ENDS);
      addOutgoing("CommunicationPath20", "Node20", "Device20", "ExecutionEnvironment20", "InstanceSpecification20");
      addOutgoing("ProvidedInterface20", "rc:design:Interface20");
      addOutgoing("RequiredInterface20", "rc:design:Interface20");
      addOutgoing("classifierBehavior", UMLDiagrams20.DiagramCommon.Utils.Types20.BEHAVIOR_CLASSIFIERS);
      addSelfLink("KernelAssociation20");
      addSelfLink("CommunicationPath20");
    }
  }

  /// <summary>
  /// Repeats the node registration for execution environments, line for line the same as
  /// Node20Data.
  /// </summary>
  class ExecutionEnvironment20Data : NodeMetaData {
    public ExecutionEnvironment20Data()
        : base("ExecutionEnvironment20", "ExecutionEnvironment20") {
      addChild("Node20");
      addChild("Device20");
      addChild("ExecutionEnvironment20");
      addChild("DeploymentSpecification20");
      addChild("Note");
      addOutgoing("Note Link", "Note");
      addOutgoing("Image Link", "Image Point", "Image Node");
      addOutgoing("Generalization20", UMLDiagrams20.DiagramCommon.Utils.Types20.CLASSIFIERS);
      addOutgoing("Implementation20", "rc:design:Interface20");
      addOutgoing("KernelAssociation20", UMLDiagrams20.DiagramCommon.Utils.Types20.ASSOCIATION_ENDS);
      addOutgoing("CommunicationPath20", "Node20", "Device20", "ExecutionEnvironment20", "InstanceSpecification20");
      addOutgoing("ProvidedInterface20", "rc:design:Interface20");
      addOutgoing("RequiredInterface20", "rc:design:Interface20");
      addOutgoing("classifierBehavior", UMLDiagrams20.DiagramCommon.Utils.Types20.BEHAVIOR_CLASSIFIERS);
      addSelfLink("KernelAssociation20");
      addSelfLink("CommunicationPath20");
    }
  }

  /// <summary>
  /// Unlike the node kinds, a deployment specification nests artifacts, operations and attributes
  /// rather than nodes. Its links are Dependency20, Deployment20 and Manifestation20 in place of
  /// CommunicationPath20 and the provided and required interface links.
  /// </summary>
  class DeploymentSpecification20Data : NodeMetaData {
    public DeploymentSpecification20Data()
        : base("DeploymentSpecification20", "DeploymentSpecification20") {
      addChild("DeploymentSpecification20");
      addChild("Artifact20");
      addChild("rc:design:Operation20");
      addChild("rc:design:Attribute20");
      addChild("Note");
      addOutgoing("Note Link", "Note");
      addOutgoing("Image Link", "Image Point", "Image Node");
      addOutgoing("Generalization20", UMLDiagrams20.DiagramCommon.Utils.Types20.CLASSIFIERS);
      addOutgoing("Implementation20", "rc:design:Interface20");
      addOutgoing("KernelAssociation20", UMLDiagrams20.DiagramCommon.Utils.Types20.ASSOCIATION_ENDS);
      addOutgoing("Dependency20", "DeploymentSpecification20", "Artifact20");
      // Deployment20 starts here and ends at a node kind or an instance specification;
      // InstanceSpecification20Data accepts the same four targets.
      addOutgoing("Deployment20", "Node20", "Device20", "ExecutionEnvironment20", "InstanceSpecification20");
      addOutgoing("Manifestation20", UMLDiagrams20.DiagramCommon.Utils.Types20.PACKAGEABLE_ELEMENTS);
      // Only KernelAssociation20 may loop back to the same element here, whereas the node kinds
      // also allow CommunicationPath20.
      addSelfLink("KernelAssociation20");
    }
  }

  /// <summary>
  /// Same registration as DeploymentSpecification20Data, line for line, so artifacts and
  /// specifications can be nested in each other and in themselves.
  /// </summary>
  class Artifact20Data : NodeMetaData {
    public Artifact20Data()
        : base("Artifact20", "Artifact20") {
      addChild("DeploymentSpecification20");
      addChild("Artifact20");
      addChild("rc:design:Operation20");
      addChild("rc:design:Attribute20");
      addChild("Note");
      addOutgoing("Note Link", "Note");
      addOutgoing("Image Link", "Image Point", "Image Node");
      addOutgoing("Generalization20", UMLDiagrams20.DiagramCommon.Utils.Types20.CLASSIFIERS);
      addOutgoing("Implementation20", "rc:design:Interface20");
      addOutgoing("KernelAssociation20", UMLDiagrams20.DiagramCommon.Utils.Types20.ASSOCIATION_ENDS);
      addOutgoing("Dependency20", "DeploymentSpecification20", "Artifact20");
      addOutgoing("Deployment20", "Node20", "Device20", "ExecutionEnvironment20", "InstanceSpecification20");
      addOutgoing("Manifestation20", UMLDiagrams20.DiagramCommon.Utils.Types20.PACKAGEABLE_ELEMENTS);
      addSelfLink("KernelAssociation20");
    }
  }

  /// <summary>
  /// An instance specification has no children and only two outgoing link kinds, and neither
  /// ProjectData nor DesignPackageData lists it as a child.
  /// </summary>
  class InstanceSpecification20Data : NodeMetaData {
    public InstanceSpecification20Data() : base("InstanceSpecification20", "InstanceSpecification20") {
      addOutgoing("Deployment20", "Node20", "Device20", "ExecutionEnvironment20", "InstanceSpecification20");
      addOutgoing("CommunicationPath20", "Node20", "Device20", "ExecutionEnvironment20", "InstanceSpecification20");
    }
  }

  /// <summary>
  /// A deployment link registers no children and no outgoing links of its own.
  /// </summary>
  class DeploymentLink20Data : LinkMetaData {
    public DeploymentLink20Data() : base("Deployment20", "Deployment20") { }
  }

  /// <summary>
  /// A communication path link can itself be the start of generalization, implementation and kernel
  /// association links, including an association back to itself.
  /// </summary>
  class CommunicationPathLink20Data : LinkMetaData {
    public CommunicationPathLink20Data()
        : base("CommunicationPath20", "CommunicationPath20") {
      addOutgoing("Generalization20", UMLDiagrams20.DiagramCommon.Utils.Types20.CLASSIFIERS);
      addOutgoing("Implementation20", "rc:design:Interface20");
      addOutgoing("KernelAssociation20", UMLDiagrams20.DiagramCommon.Utils.Types20.ASSOCIATION_ENDS);
      addSelfLink("KernelAssociation20");
    }
  }

  class ManifestationLink20Data : LinkMetaData {
    public ManifestationLink20Data() : base("Manifestation20", "Manifestation20") { }
  }

  class DiagramDeployment20Data : DiagramMetaData {
    public DiagramDeployment20Data() : base("DeploymentDiagram20", "DeploymentDiagram20") { }
  }

  /// <summary>
  /// DiagramModule registers this provider in OnPreload, ahead of the ModelProvider added in
  /// OnLoad. It adds one metadata object per kind, and each class above is instantiated exactly
  /// once here.
  /// </summary>
  class MDModelProvider : ModelExtensionProvider {
    public MDModelProvider(string group) : base(group) {
      addMetaData(new Node20Data());
      addMetaData(new Device20Data());
      addMetaData(new ExecutionEnvironment20Data());
      addMetaData(new Artifact20Data());
      addMetaData(new DeploymentSpecification20Data());
      addMetaData(new DeploymentLink20Data());
      addMetaData(new CommunicationPathLink20Data());
      addMetaData(new InstanceSpecification20Data());
      addMetaData(new ManifestationLink20Data());
      addMetaData(new DiagramDeployment20Data());
      addMetaData(new ProjectData());
      addMetaData(new DesignPackageData());
    }
  }

  /// <summary>
  /// All performer registration happens inside the constructor.
  /// </summary>
  class ModelProvider : ModelExtensionProvider {
    public ModelProvider(string group) : base(group) {
      this.registerPerformers();
    }
    private void registerPerformers() {

      // One name performer instance is shared by the five element kinds and the three link kinds
      // below; InstanceSpecification20 gets no $name performer.
      ModelPerformers.NotEmptyElementNamePropertyPerformer notEmptyName = new ModelPerformers.NotEmptyElementNamePropertyPerformer();
      addPerformer("CProperty", "$name", "Node20", notEmptyName);
      addPerformer("CProperty", "$name", "Device20", notEmptyName);
      addPerformer("CProperty", "$name", "ExecutionEnvironment20", notEmptyName);
      addPerformer("CProperty", "$name", "Artifact20", notEmptyName);
      addPerformer("CProperty", "$name", "DeploymentSpecification20", notEmptyName);

      //deployment link
      addPerformer("CProperty", "$name", "Deployment20", notEmptyName);
      addPerformer("CProperty", "$name", "Manifestation20", notEmptyName);
      addPerformer("CProperty", "$name", "CommunicationPath20", notEmptyName);

      // Registrations take the category, the property name, the element kind and the performer.
      // The delegating performer is a single shared Instance, while stereotype performers are
      // created per registration.
      addPerformer("ReferenceProperty", "@label", "Deployment20", DelegatingToEntityPropertyPerformer.Instance);
      addPerformer("ReferenceProperty", "@stereotype", "Deployment20", new EntityStereotypePropertyPerformer());
      addPerformer("ReferenceProperty", "@clientRole", "Deployment20", DelegatingToEntityPropertyPerformer.Instance);
      addPerformer("ReferenceProperty", "@supplierRole", "Deployment20", DelegatingToEntityPropertyPerformer.Instance);
      // The resource provider is fetched once and passed to both angle-bracket performers: the one
      // for deploy below and the one for manifestation further down.
      OpenAPI3.Resources.IResProvider resProvider = OpenAPI3.Resources.ResourcesAccess.ResManager.CallerResourceProvider();
      addPerformer("ReferenceProperty", "deploy", "Deployment20", new ModelPerformers.AngleBracketConstantStringPropertyPerformer("DeploymentLinkViewmap", resProvider));

      // The child reference list repeats the five reference property names registered for
      // Deployment20 above; a new reference property for this link would need adding here as well
      // to be listed.
      addPerformer("ChildReferences", "Deployment20", new ChildPropertyReferencesPerformer(
        "@label", "@stereotype", "@clientRole", "@supplierRole", "deploy"
      ));

      // communication path properties
      addPerformer("CProperty", "@directed", "CommunicationPath20", new BooleanPropertyPerformer("@directed"));
      // Client-end properties, mirrored one for one by the supplier-end block below. Visibility
      // and navigability get dedicated performers, and the flags use BooleanPropertyPerformer with
      // the same name as the property.
      addPerformer("CProperty", "@clientVisibility", "CommunicationPath20", new ModelPerformers.BaseVisibilityPropertyPerformer("@clientVisibility"));
      addPerformer("CProperty", "@clientIsUnique", "CommunicationPath20", new BooleanPropertyPerformer("@clientIsUnique"));
      addPerformer("CProperty", "@clientIsOrdered", "CommunicationPath20", new BooleanPropertyPerformer("@clientIsOrdered"));
      addPerformer("CProperty", "@clientIsDerived", "CommunicationPath20", new BooleanPropertyPerformer("@clientIsDerived"));
      addPerformer("CProperty", "@clientIsDerivedUnion", "CommunicationPath20", new BooleanPropertyPerformer("@clientIsDerivedUnion"));
      addPerformer("CProperty", "@clientNavigability", "CommunicationPath20", new ModelPerformers.ClientNavigablePropertyPerformer());

      addPerformer("CProperty", "@supplierVisibility", "CommunicationPath20", new ModelPerformers.BaseVisibilityPropertyPerformer("@supplierVisibility"));
      addPerformer("CProperty", "@supplierIsUnique", "CommunicationPath20", new BooleanPropertyPerformer("@supplierIsUnique"));
      addPerformer("CProperty", "@supplierIsOrdered", "CommunicationPath20", new BooleanPropertyPerformer("@supplierIsOrdered"));
      addPerformer("CProperty", "@supplierIsDerived", "CommunicationPath20", new BooleanPropertyPerformer("@supplierIsDerived"));
      addPerformer("CProperty", "@supplierIsDerivedUnion", "CommunicationPath20", new BooleanPropertyPerformer("@supplierIsDerivedUnion"));
      addPerformer("CProperty", "@supplierNavigability", "CommunicationPath20", new ModelPerformers.SupplierNavigablePropertyPerformer());

      addPerformer("CProperty", "@directed", "CommunicationPath20", new BooleanPropertyPerformer("@directed"));
      addPerformer("CProperty", "@link", "CommunicationPath20", new ModelPerformers.LinkTypePropertyPerformer());

      addPerformer("ReferenceProperty", "@label", "CommunicationPath20", DelegatingToEntityPropertyPerformer.Instance);
      addPerformer("ReferenceProperty", "@associationAsClass", "CommunicationPath20", DelegatingToEntityPropertyPerformer.Instance);
      addPerformer("ReferenceProperty", "@stereotype", "CommunicationPath20", new EntityStereotypePropertyPerformer());
      // Each Inplace performer is built with true for the client-named property and false for the
      // supplier-named one. The 1, 2 and 3 variants pair with the cardinality, end-property and
      // role entries.
      addPerformer("ReferenceProperty", "clientCardinality", "CommunicationPath20", new ModelPerformers.AssociationLinkInplace1PropertyPerformer(true));
      addPerformer("ReferenceProperty", "supplierCardinality", "CommunicationPath20", new ModelPerformers.AssociationLinkInplace1PropertyPerformer(false));
      addPerformer("ReferenceProperty", "$associationEndClientPropertiesInplace", "CommunicationPath20", new ModelPerformers.AssociationLinkInplace2PropertyPerformer(true));
      addPerformer("ReferenceProperty", "$associationEndSupplierPropertiesInplace", "CommunicationPath20", new ModelPerformers.AssociationLinkInplace2PropertyPerformer(false));
      addPerformer("ReferenceProperty", "$associationRoleClientInplace", "CommunicationPath20", new ModelPerformers.AssociationLinkInplace3PropertyPerformer(true));
      addPerformer("ReferenceProperty", "$associationRoleSupplierInplace", "CommunicationPath20", new ModelPerformers.AssociationLinkInplace3PropertyPerformer(false));

      // Lists all nine reference properties registered for CommunicationPath20 above, in a
      // different order from their registration.
      addPerformer("ChildReferences", "CommunicationPath20", new ChildPropertyReferencesPerformer(
          "@label", "@associationAsClass", "@stereotype", "$associationEndClientPropertiesInplace", "$associationEndSupplierPropertiesInplace", "$associationRoleClientInplace", "$associationRoleSupplierInplace", "clientCardinality", "supplierCardinality"
      ));

      // Manifestation20 repeats the Deployment20 reference setup, with a manifestation entry built
      // from the ManifestationLinkViewmap key in place of deploy.
      addPerformer("ReferenceProperty", "@label", "Manifestation20", DelegatingToEntityPropertyPerformer.Instance);
      addPerformer("ReferenceProperty", "@stereotype", "Manifestation20", new EntityStereotypePropertyPerformer());
      addPerformer("ReferenceProperty", "@clientRole", "Manifestation20", DelegatingToEntityPropertyPerformer.Instance);
      addPerformer("ReferenceProperty", "@supplierRole", "Manifestation20", DelegatingToEntityPropertyPerformer.Instance);
      addPerformer("ReferenceProperty", "manifestation", "Manifestation20", new ModelPerformers.AngleBracketConstantStringPropertyPerformer("ManifestationLinkViewmap", resProvider));

      // Again lists the five reference properties just registered for Manifestation20.
      addPerformer("ChildReferences", "Manifestation20", new ChildPropertyReferencesPerformer(
          "@label", "@stereotype", "@clientRole", "@supplierRole", "manifestation"
      ));
    }
  }
}
