/*
 * Registers the sequence and collaboration diagram extension with the host's extension manager.
 * Everything is registered under one group name: metadata, image resources, model performers,
 * reference updaters, layout factories, viewmaps and tool factories. OnPreload loads only the
 * metadata provider. OnLoad fills a model provider and a diagram provider with registrations keyed
 * by element and diagram type names, sets the shared SdaModelAccess.Instance, and then loads all
 * providers in one call. The nested private factories each create a fresh tool instance whenever
 * createTool is called, and keep no state of their own.
 */
using System;
using System.Reflection;


using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

using Elrevia.Together.Diagram.Basics.Diagram.Util;

using Elrevia.Together.DiagramInteraction.ModelPerformers;
using Elrevia.Together.DiagramInteraction.Update;
using Elrevia.Together.DiagramInteraction.Layout;
using Elrevia.Together.DiagramInteraction.Shapes;
using Elrevia.Together.DiagramInteraction.Actions;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;
using Elrevia.Together.DiagramInteraction.Properties;
using Elrevia.Together.DiagramInteraction.Tool;
using Elrevia.Together.DiagramInteraction.SDA;
using Elrevia.Together.OpenAPI3.SDA;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.DiagramInteraction.Signature;
using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.DiagramInteraction
{
  /// <summary>
  /// Plugin entry point. Each lifecycle override builds providers and passes them to
  /// ExtensionManagerAccess.Manager.Load; providers are not kept after they are loaded.
  /// </summary>
  public class DiagramModule : TogetherPlugin
  {
    /// <summary>
    /// Every provider created in this class is constructed with this same group string, so all of
    /// the module's registrations share one group key.
    /// </summary>
    private const String GROUP = "Module.Diagram.Interaction";

    /// <summary>
    /// Builds one model provider holding thirteen metadata objects, one per element, diagram or
    /// container kind. It then loads that provider on its own, separate from the performers loaded
    /// in OnLoad.
    /// </summary>
    private void LoadMetadata()
    {
      ModelExtensionProvider provider = new ModelExtensionProvider(GROUP);
      provider.addMetaData(new DiagramSequenceData());
      provider.addMetaData(new DiagramCollaborationData());
      provider.addMetaData(new InteractionObjectData());
      provider.addMetaData(new ActivationData());
      provider.addMetaData(new StatementBlockData());
      provider.addMetaData(new MessageLinkData());
      provider.addMetaData(new CollaborationLinkData());
      provider.addMetaData(new ReturnLinkData());
      provider.addMetaData(new ProjectData());
      provider.addMetaData(new PackageData());
      provider.addMetaData(new DesignPackageData());
      provider.addMetaData(new InteractionContainerData());
      provider.addMetaData(new InteractionContainerLinkData());

      // Load is called only after every addMetaData call, so the manager receives the complete set
      // in a single step.
      ExtensionManagerAccess.Manager.Load(provider);
    }

    private void LoadResources()
    {
      // The resource provider is given the assembly that contains this code, together with the
      // group. The image names passed below are therefore looked up in that assembly's context.
      ResourceExtensionProvider provider = new ResourceExtensionProvider(GROUP, System.Reflection.Assembly.GetExecutingAssembly());
      // Condition of @stereotype equal to the single value "actor". Only the three Object image
      // registrations below pass this extra argument; the other image registrations give just
      // kind, element type and image name.
      PropertyNameValues actorProperties=new PropertyNameValues("@stereotype", new String[1] {"actor"});
      // Each element gets up to three image kinds: TransparentLarge, GreenSmall and
      // TransparentSmall. The full set is given for the actor Object, Activation and both
      // diagrams. Interaction Container and Conditional Block get only the two small kinds, and
      // the three link types get only GreenSmall.
      provider.addImageResource("TransparentLarge", "Object", null, actorProperties, "actor32");
      provider.addImageResource("GreenSmall", "Object", null, actorProperties, "tb_actor16");
      provider.addImageResource("TransparentSmall", "Object", null, actorProperties, "tran_actor16");

      provider.addImageResource("TransparentLarge", "Activation", "activation32");
      provider.addImageResource("GreenSmall", "Activation", "tb_activation16");
      provider.addImageResource("TransparentSmall", "Activation", "tran_activation16");

      provider.addImageResource("GreenSmall", "Interaction Container", "tb_interaction_container_16");
      provider.addImageResource("TransparentSmall", "Interaction Container", "tran_interaction_container_16");

      // The "rc:" diagram type names here are the same strings used as keys for the diagram
      // performers, viewmaps and layout factories in OnLoad.
      provider.addImageResource("TransparentLarge", "rc:Collaboration Diagram", "collaboration_diagram32");
      provider.addImageResource("GreenSmall", "rc:Collaboration Diagram", "collaboration_diagram16");
      provider.addImageResource("TransparentSmall", "rc:Collaboration Diagram", "tran_collaboration_diagram16");

      provider.addImageResource("TransparentLarge", "rc:Sequence Diagram", "sequence_diagram32");
      provider.addImageResource("GreenSmall", "rc:Sequence Diagram", "sequence_diagram16");
      provider.addImageResource("TransparentSmall", "rc:Sequence Diagram", "tran_sequence_diagram16");

      provider.addImageResource("GreenSmall", "Message Link", "tb_message_link16");
      provider.addImageResource("GreenSmall", "Collaboration Link", "tb_link_collaboration16");
      provider.addImageResource("GreenSmall", "Return Link", "tb_return_link16");

      provider.addImageResource("GreenSmall", "Conditional Block", "tb_statement_block16");
      provider.addImageResource("TransparentSmall", "Conditional Block", "t_statement_block16");

      ExtensionManagerAccess.Manager.Load(provider);
    }

    /// <summary>
    /// Only metadata is loaded at this stage; image resources, performers and tools are registered
    /// in OnLoad.
    /// </summary>
    public override void OnPreload()
    {
      LoadMetadata();
    }

    /// <summary>
    /// Registers all behaviour of the module. The model provider and the diagram provider are
    /// filled first, then loaded together at the end with an actions provider and a property
    /// provider.
    /// </summary>
    public override void OnLoad()
    {
      LoadResources();

      ModelExtensionProvider provider = new ModelExtensionProvider(GROUP);

      // The same performer class is registered for four container kinds: rc:Namespace,
      // rc:design:Namespace, mt:Namespace and Project. This is done for each of the two diagram
      // types, giving eight registrations, and every call creates its own instance.
      provider.addPerformer("PostCreateReferenceCollection", "rc:Sequence Diagram", "rc:Namespace", new InteractionRefCollPostCreatePerformer());
      provider.addPerformer("PostCreateReferenceCollection", "rc:Sequence Diagram", "rc:design:Namespace", new InteractionRefCollPostCreatePerformer());
      provider.addPerformer("PostCreateReferenceCollection", "rc:Sequence Diagram", "mt:Namespace", new InteractionRefCollPostCreatePerformer());
      provider.addPerformer("PostCreateReferenceCollection", "rc:Sequence Diagram", "Project", new InteractionRefCollPostCreatePerformer());

      provider.addPerformer("PostCreateReferenceCollection", "rc:Collaboration Diagram", "rc:Namespace", new InteractionRefCollPostCreatePerformer());
      provider.addPerformer("PostCreateReferenceCollection", "rc:Collaboration Diagram", "rc:design:Namespace", new InteractionRefCollPostCreatePerformer());
      provider.addPerformer("PostCreateReferenceCollection", "rc:Collaboration Diagram", "mt:Namespace", new InteractionRefCollPostCreatePerformer());
      provider.addPerformer("PostCreateReferenceCollection", "rc:Collaboration Diagram", "Project", new InteractionRefCollPostCreatePerformer());
      
      // ChildReferences and Delete are registered once per diagram type, with both diagram types
      // using the same performer classes.
      provider.addPerformer("ChildReferences", "rc:Sequence Diagram", new InteractionRCChildReferencesPerformer());
      provider.addPerformer("ChildReferences", "rc:Collaboration Diagram", new InteractionRCChildReferencesPerformer());

      provider.addPerformer("Delete", "rc:Sequence Diagram", new InteractionRefCollDeletePerformer());
      provider.addPerformer("Delete", "rc:Collaboration Diagram", new InteractionRefCollDeletePerformer());

      // For Create, the element type comes first and further type names follow. A Message Link
      // gets a different performer depending on whether the second name is Object, Activation or
      // Conditional Block. A Collaboration Link shares the Object performer class with the Message
      // Link.
      provider.addPerformer("Create", "Message Link", "Object", new ObjectCreateLinkPerformer());
      provider.addPerformer("Create", "Collaboration Link", "Object", new ObjectCreateLinkPerformer());
      provider.addPerformer("Create", "Message Link", "Activation", new ActivationCreateMessagePerformer());
      provider.addPerformer("Create", "rc:design:DependencyLink", "Message Link", new MessageLinkCreateDependencyLinkPerformer());
      provider.addPerformer("Create", "Return Link", "Activation", new ActivationCreateReturnLinkPerformer());
      provider.addPerformer("Create", "Message Link", "Conditional Block", new StatementCreateMessagePerformer());
      // A Conditional Block can be registered under an Activation or under another Conditional
      // Block, and both cases use the same performer class.
      provider.addPerformer("Create", "Conditional Block", "Activation", new StatementCreatePerformer());
      provider.addPerformer("Create", "Conditional Block", "Conditional Block", new StatementCreatePerformer());
      // Interaction Container Link creation is keyed only on its own type name, with no second
      // type.
      provider.addPerformer("Create", "Interaction Container Link", new InteractionContainerLinkCreatePerformer());

      // One Delete performer is registered for each node and link type of these diagrams.
      provider.addPerformer("Delete", "Object", new ObjectDeletePerformer());
      provider.addPerformer("Delete", "Activation", new ActivationDeletePerformer());
      provider.addPerformer("Delete", "Conditional Block", new StatementDeletePerformer());
      provider.addPerformer("Delete", "Collaboration Link", new CollaborationLinkDeletePerformer());
      provider.addPerformer("Delete", "Message Link", new MessageDeletePerformer());
      provider.addPerformer("Delete", "Return Link", new ReturnLinkDeletePerformer());

      // mt:DiagramInteraction is the key for the diagram-wide performers: reference collection,
      // reference creation and whole-diagram paste. PasteElement covers single elements.
      provider.addPerformer("RefCollection", "mt:DiagramInteraction", new InteractionRefCollectionPerformer());
      provider.addPerformer("CreateReference", "mt:DiagramInteraction", new InteractionReferenceCreatePerformer());
      provider.addPerformer("PasteElement", "Object", new PasteObjectPerformer());
      provider.addPerformer("PasteElement", "Collaboration Link", new PasteCollaborationLinkPerformer());
      provider.addPerformer("PasteElement", "Message Link", new PasteMessageLinkPerformer());
      provider.addPerformer("Paste", "mt:DiagramInteraction", new InteractionPastePerformer());
      provider.addPerformer("PasteElement", "Interaction Container", new InteractionContainerPastePerformer());
      // Pasting an Interaction Container Link is registered separately for each of the two diagram
      // types.
      provider.addPerformer("PasteElement", "Interaction Container Link", "rc:Sequence Diagram", new NotPasteLinkPerformer());
      provider.addPerformer("PasteElement", "Interaction Container Link", "rc:Collaboration Diagram", new NotPasteLinkPerformer());
      provider.addPerformer("PasteElement", "rc:Collaboration Diagram", new InteractionRefCollPastePerformer());
      provider.addPerformer("PasteElement", "rc:Sequence Diagram", new InteractionRefCollPastePerformer());

      // Each ReferenceProperty registration passes two nulls before mt:DiagramInteraction. Its
      // performer is constructed with the same property name it is keyed on, so a key and its
      // constructor argument must be changed together.
      provider.addPerformer("ReferenceProperty", "UserSize", null, null, "mt:DiagramInteraction", new InteractionRefPropertyPerformer("UserSize"));
      provider.addPerformer("ReferenceProperty", "background_color", null, null, "mt:DiagramInteraction", new InteractionColorPropertyPerformer("background_color"));
      provider.addPerformer("ReferenceProperty", "foreground_color", null, null, "mt:DiagramInteraction", new InteractionColorPropertyPerformer("foreground_color"));
      provider.addPerformer("ReferenceProperty", "bounds", null, null, "mt:DiagramInteraction", new InteractionRefPropertyPerformer("bounds"));
      provider.addPerformer("ReferenceProperty", "3Dlook", null, null, "mt:DiagramInteraction", new InteractionRefPropertyPerformer("3Dlook"));
      provider.addPerformer("ReferenceProperty", "$hidden", null, null, "mt:DiagramInteraction", new InteractionRefPropertyPerformer("$hidden"));
      provider.addPerformer("ReferenceProperty", "LinkPoints", null, null, "mt:DiagramInteraction", new InteractionRefPropertyPerformer("LinkPoints"));
      // The sequence number and chain number properties use the message-specific performer class
      // rather than the generic reference property performer.
      provider.addPerformer("ReferenceProperty", "@SequenceNumber", null, null, "mt:DiagramInteraction", new MessageRefPropertyPerformer("@SequenceNumber"));
      provider.addPerformer("ReferenceProperty", "@ChainNumber", null, null, "mt:DiagramInteraction", new MessageRefPropertyPerformer("@ChainNumber"));
      provider.addPerformer("ChildEntities", "Message Link", new DMChildEntitiesPerformer());
      // The null property name registers a Message Link property performer in addition to the four
      // named Message Link properties that follow.
      provider.addPerformer("CProperty", null, "Message Link", new MessagePropertyPerformer());
      provider.addPerformer("CProperty", "@Creation", "Message Link", new MessageCreationPropertyPerformer("@Creation"));
      provider.addPerformer("CProperty", "@Destruction", "Message Link", new MessageDestructionPropertyPerformer("@Destruction"));
      provider.addPerformer("CProperty", "@ReturnArrow", "Message Link", new MessageReturnPropertyPerformer("@ReturnArrow"));
      provider.addPerformer("CProperty", "@NonatomicDelivery", "Message Link", new BooleanPropertyPerformer("@NonatomicDelivery"));
      // Both conditional block properties map to StatementPropertyPerformer, each with its own
      // instance and no constructor argument.
      provider.addPerformer("CProperty", "@StatementExpression", "Conditional Block", new StatementPropertyPerformer());
      provider.addPerformer("CProperty", "@StatementType", "Conditional Block", new StatementPropertyPerformer());
      // The three Object flags each get a BooleanPropertyPerformer built with their own property
      // name, like @NonatomicDelivery above.
      provider.addPerformer("CProperty", "$active", "Object", new BooleanPropertyPerformer("$active"));
      provider.addPerformer("CProperty", "$multiple_instance", "Object", new BooleanPropertyPerformer("$multiple_instance"));
      provider.addPerformer("CProperty", "$concurrent", "Object", new BooleanPropertyPerformer("$concurrent"));
      // The $imported property of Object is registered once per diagram type, with the same
      // performer class each time.
      provider.addPerformer("ReferenceProperty", "$imported", "Object", "rc:Sequence Diagram", new ObjectShortcutPropertyPerformer());
      provider.addPerformer("ReferenceProperty", "$imported", "Object", "rc:Collaboration Diagram", new ObjectShortcutPropertyPerformer());
      // A single instance is shared by all ten PostDelete registrations below, so any state it
      // holds is common to deletions of operations, types, namespaces and Objects alike.
      PostDeleteDestinationPerformer perf = new PostDeleteDestinationPerformer();
      provider.addPerformer("PostDelete", "rc:Operation", perf);
      provider.addPerformer("PostDelete", "rc:Constructor", perf);
      provider.addPerformer("PostDelete", "rc:Destructor", perf);
      provider.addPerformer("PostDelete", "rc:Module", perf);
      provider.addPerformer("PostDelete", "rc:Class", perf);
      provider.addPerformer("PostDelete", "rc:Interface", perf);
      provider.addPerformer("PostDelete", "rc:Namespace", perf);
      provider.addPerformer("PostDelete", "rc:Delegate", perf);
      provider.addPerformer("PostDelete", "rc:Struct", perf);
      provider.addPerformer("PostDelete", "Object", perf);
      // These two are PostProperty and PostCreateReference hooks, registered apart from the Create
      // and CProperty performers.
      provider.addPerformer("PostProperty", "$Instantiates", "Object", new PostInstantiatesPropertyPerformer());
      provider.addPerformer("PostCreateReference", "Message Link", new PostReferenceMessageCreatePerformer());

      // The dependency link also gets PostSetParticipants, PostMove, PostDelete and PasteElement
      // handlers, next to the Create registrations below.
      provider.addPerformer("PostSetParticipants", "rc:design:DependencyLink", new PostDependencyLinkSetParticipantsPerformer());
      provider.addPerformer("PostMove", "rc:design:DependencyLink", new DependencyLinkPostMovePerformer());

      // One instance is shared by nine Create registrations. They differ only in the last type
      // name: the rc: and rc:design: class-like kinds, including Enum and AssociationClass.
      ObjectCreateDependencyLinkPerformer cper = new ObjectCreateDependencyLinkPerformer();
      provider.addPerformer("Create", "rc:design:DependencyLink", "Object", "Object", "rc:Class", cper);
      provider.addPerformer("Create", "rc:design:DependencyLink", "Object", "Object", "rc:Interface", cper);
      provider.addPerformer("Create", "rc:design:DependencyLink", "Object", "Object", "rc:Struct", cper);
      provider.addPerformer("Create", "rc:design:DependencyLink", "Object", "Object", "rc:Delegate", cper);
      provider.addPerformer("Create", "rc:design:DependencyLink", "Object", "Object", "rc:Module", cper);
      provider.addPerformer("Create", "rc:design:DependencyLink", "Object", "Object", "rc:Enum", cper);
      provider.addPerformer("Create", "rc:design:DependencyLink", "Object", "Object", "rc:design:Class", cper);
      provider.addPerformer("Create", "rc:design:DependencyLink", "Object", "Object", "rc:design:Interface", cper);
      provider.addPerformer("Create", "rc:design:DependencyLink", "Object", "Object", "rc:design:AssociationClass", cper);
      provider.addPerformer("PostDelete", "rc:design:DependencyLink", new PostDeleteDependencyPerformer());
      provider.addPerformer("PasteElement", "rc:design:DependencyLink", "Object", new ObjectDependencyLinkPastePerformer());
      // A catch-all registration for Object properties with a null property name, added next to
      // the named Object flags registered earlier.
      provider.addPerformer("CProperty", null, "Object", new ObjectPropertyPerformer());

      // @ViewType on the diagram has both a PostProperty performer and a CProperty performer. Both
      // are registered on the model provider.
      provider.addPerformer("PostProperty", "@ViewType", "mt:DiagramInteraction", new PostViewtypePropertyPerformer());
      // The only registration here keyed on "Interaction Diagram" rather than on an rc: or mt:
      // type name.
      provider.addPerformer("GetRegistrationClass", "Interaction Diagram", new RegPropertyPerformer());
      provider.addPerformer("CProperty", "@ViewType", "mt:DiagramInteraction", new InteractionViewTypePropertyPerformer());

      // Link reference updaters. Message Link and Collaboration Link updaters are keyed on type
      // alone, while the AssociationLink updater is also keyed on Object and
      // mt:DiagramInteraction.
      provider.addLinkReferenceUpdater("Message Link", new MessageLinkReferenceUpdater());
      provider.addLinkReferenceUpdater("Collaboration Link", new CollaborationLinkReferenceUpdater());
      provider.addLinkReferenceUpdater("rc:design:AssociationLink", "Object", "mt:DiagramInteraction", new AssociationLinkReferenceUpdater());
      provider.addNodeReferenceUpdater("Object", "mt:DiagramInteraction", new InteractionObjectReferenceUpdater());
      provider.addNodeReferenceUpdater("Activation", "mt:DiagramInteraction", new ActivationReferenceUpdater());

      // DMChildEntitiesPerformer is the same class registered for Message Link above, now also
      // used for both diagram types.
      provider.addPerformer("ChildEntities", "rc:Sequence Diagram", new DMChildEntitiesPerformer());
      provider.addPerformer("ChildEntities", "rc:Collaboration Diagram", new DMChildEntitiesPerformer());
      provider.addReferenceCollectionUpdater("mt:DiagramInteraction", new InteractionRCUpdater());

      provider.addNodeReferenceUpdater("Interaction Container", new InteractionContainerReferenceUpdater());
      // A diagram-side provider that is separate from the model provider but uses the same GROUP.
      // It holds the layouts, viewmaps and tool factories.
      DiagramExtensionProvider dprov = new DiagramExtensionProvider(GROUP);
      dprov.addLayoutFactory("rc:Sequence Diagram", new SequenceLayoutFactory());
      dprov.addLayoutFactory("rc:Collaboration Diagram", new CollaborationLayoutFactory());
      dprov.addViewmap("rc:Sequence Diagram", new DiagramViewmap());
      dprov.addViewmap("rc:Collaboration Diagram", new DiagramViewmap());
      // Object has two viewmaps for sequence diagrams. The second call adds a null and a repeated
      // "rc:Sequence Diagram", so the two are registered under keys of different length.
      dprov.addViewmap("Object", "rc:Sequence Diagram", new ObjectViewmap());
      dprov.addViewmap("Object", "rc:Sequence Diagram", null, "rc:Sequence Diagram", new SequenceObjectViewmap());
      dprov.addViewmap("Object", "rc:Collaboration Diagram", new CollaborationObjectViewmap());
      dprov.addViewmap("Message Link", new MessageLinkViewmap());
      dprov.addViewmap("Collaboration Link", new CollaborationLinkViewmap());
      dprov.addViewmap("Activation", new ActivationViewmap());
      dprov.addViewmap("Conditional Block", new StatementViewmap());
      dprov.addViewmap("Return Link", new ReturnLinkViewmap());
      // Satellite viewmaps come from the static getSatelliteViewmaps of each link viewmap class
      // and are registered through a helper, not with addViewmap.
      ViewmapRegistrationUtil.addSatelliteViewmaps(dprov, "Message Link", MessageLinkViewmap.getSatelliteViewmaps());
      ViewmapRegistrationUtil.addSatelliteViewmaps(dprov, "Return Link", ReturnLinkViewmap.getSatelliteViewmaps());

      // Tool factories are keyed by tool operation, element type and diagram type. Move_Link for
      // Message Link differs per diagram type. Source and destination routing share a factory
      // class, but each registration gets a new instance.
      dprov.addToolFactory("Create_Link", "mt:DiagramInteraction", new InteractionCreateLinkToolFactory());
      dprov.addToolFactory("Move_Link", "Message Link", "rc:Sequence Diagram", new MessageDragToolFactory());
      dprov.addToolFactory("Move_Link", "Message Link", "rc:Collaboration Diagram", new CollabMessageDragToolFactory());
      dprov.addToolFactory("Route_Link_Source", "Message Link", "mt:DiagramInteraction", new MessageRouteToolFactory());
      dprov.addToolFactory("Route_Link_Dest", "Message Link", "mt:DiagramInteraction", new MessageRouteToolFactory());
      dprov.addToolFactory("Route_Link_Source", "Return Link", "mt:DiagramInteraction", new ReturnLinkRouteToolFactory());
      dprov.addToolFactory("Route_Link_Dest", "Return Link", "mt:DiagramInteraction", new ReturnLinkRouteToolFactory());
      dprov.addToolFactory("Route_Link_Source", "Collaboration Link", "mt:DiagramInteraction", new CollaborationLinkRouteToolFactory());
      dprov.addToolFactory("Route_Link_Dest", "Collaboration Link", "mt:DiagramInteraction", new CollaborationLinkRouteToolFactory());
      dprov.addToolFactory("Move_Node", "Activation", "mt:DiagramInteraction", new ActivationDragToolFactory());
      dprov.addToolFactory("Create_Node", "Conditional Block", "mt:DiagramInteraction", new StatementCreateToolFactory());
      dprov.addToolFactory("Move_Node", "Conditional Block", "mt:DiagramInteraction", new StatementDragToolFactory());

      // Sets the static, process-wide model access instance before the providers are loaded. Any
      // later reader of SdaModelAccess.Instance gets this implementation once OnLoad has run.
      SdaModelAccess.Instance = new SdaModelAccessImpl();

      // The four providers are passed in one Load call: the model performers, a new actions
      // provider, a new property provider and the diagram provider.
      ExtensionManagerAccess.Manager.Load(provider,
        new InteractionDiagramActionsExtensionProvider(GROUP),
        new InteractionDiagramPropertyProvider(GROUP),
        dprov);
    }

    /// <summary>
    /// Loads only a freshly built actions provider with the same GROUP. Metadata, resources and
    /// performers are not loaded here.
    /// </summary>
    public override void OnInstall()
    {
      //Update actions
      ExtensionManagerAccess.Manager.Load(new InteractionDiagramActionsExtensionProvider(GROUP));
    }

    public override void OnPostload()
    {
      // Adds a signature helper to the shared SignatureProcessor under the "design" key.
      SignatureProcessor.Instance.AddSignatureHelper("design", new SignatureHelper());
    }

    /// <summary>
    /// Each tool factory has an internal empty constructor and returns a new tool on every
    /// createTool call, so tools are never shared between uses. This one is registered for moving a
    /// Message Link on sequence diagrams.
    /// </summary>
    private class MessageDragToolFactory : IToolFactory
    {
      internal MessageDragToolFactory()
      {
      }
      public ITool createTool()
      {
        return new MessageDragTool();
      }
    }

    /// <summary>
    /// Registered for moving a Message Link on collaboration diagrams, the counterpart of
    /// MessageDragToolFactory.
    /// </summary>
    private class CollabMessageDragToolFactory : IToolFactory
    {
      internal CollabMessageDragToolFactory()
      {
      }
      public ITool createTool()
      {
        return new CollabMessageDragTool();
      }
    }

    /// <summary>
    /// Registered for Create_Link on any mt:DiagramInteraction diagram.
    /// </summary>
    private class InteractionCreateLinkToolFactory : IToolFactory
    {
      internal InteractionCreateLinkToolFactory()
      {
      }
      public ITool createTool()
      {
        return new InteractionCreateLinkTool();
      }
    }

    /// <summary>
    /// Registered for Move_Node on Activation.
    /// </summary>
    private class ActivationDragToolFactory : IToolFactory
    {
      internal ActivationDragToolFactory()
      {
      }
      public ITool createTool()
      {
        return new ActivationDragTool();
      }
    }

    /// <summary>
    /// Shared class for Route_Link_Source and Route_Link_Dest on Message Link; each of the two
    /// registrations holds its own instance.
    /// </summary>
    private class MessageRouteToolFactory : IToolFactory
    {
      internal MessageRouteToolFactory()
      {
      }
      public ITool createTool()
      {
        return new MessageRouteLinkTool();
      }
    }

    /// <summary>
    /// Shared class for both routing ends of Return Link.
    /// </summary>
    private class ReturnLinkRouteToolFactory : IToolFactory
    {
      internal ReturnLinkRouteToolFactory()
      {
      }
      public ITool createTool()
      {
        return new ReturnLinkRouteLinkTool();
      }
    }

    /// <summary>
    /// Shared class for both routing ends of Collaboration Link.
    /// </summary>
    private class CollaborationLinkRouteToolFactory : IToolFactory
    {
      internal CollaborationLinkRouteToolFactory()
      {
      }
      public ITool createTool()
      {
        return new CollaborationLinkRouteLinkTool();
      }
    }

    /// <summary>
    /// Registered for Create_Node on Conditional Block.
    /// </summary>
    private class StatementCreateToolFactory : IToolFactory
    {
      internal StatementCreateToolFactory()
      {
      }
      public ITool createTool()
      {
        return new StatementCreateTool();
      }
    }

    /// <summary>
    /// Registered for Move_Node on Conditional Block.
    /// </summary>
    private class StatementDragToolFactory : IToolFactory
    {
      internal StatementDragToolFactory()
      {
      }
      public ITool createTool()
      {
        return new StatementDragTool();
      }
    }
  }
}
