/*
 * Registers the state chart diagram plugin with the extension manager in stages, with every
 * provider keyed by the same GROUP string. OnPreload registers element metadata. OnLoad registers
 * image resources first, then model performers for creation and property edits, diagram viewmaps,
 * and the show/hide options for transition labels. OnInstall loads only the actions provider. The
 * metaclass names used throughout, such as "State" and "Transition", must match the names declared
 * by the metadata classes, or the performers, viewmaps and images attach to nothing.
 */
using System.Reflection;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers;
using Elrevia.Together.UMLDiagrams1x.DiagramStateChart.Actions;
using Elrevia.Together.UMLDiagrams1x.DiagramStateChart.ModelPerformers;
using Elrevia.Together.UMLDiagrams1x.DiagramStateChart.Properties;
using Elrevia.Together.UMLDiagrams1x.DiagramStateChart.Shapes;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Util;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;

namespace Elrevia.Together.UMLDiagrams1x.DiagramStateChart
{
  public class DiagramModule : TogetherPlugin
  {
    /// <summary>
    /// Group key passed to every extension provider built in this class, so all of its
    /// registrations share one group.
    /// </summary>
    private const string GROUP = "Module.Diagram.StateChart";

    override public void OnPreload()
    {
      // Only metadata is registered here. The type names it declares are the keys that the OnLoad
      // registrations use.
      LoadMetadata();
      base.OnPreload();
    }

    override public void OnLoad()
    {
      // Loaded is set before any registration is made, so a repeated call returns at once and
      // registers nothing twice.
      if (Loaded)
        return;
      Loaded = true;
      LoadResources();

      // Arguments to addPerformer read as operation kind, then child metaclass or property name,
      // then owning metaclass, then performer. For example, ("Create", "History", "State") governs
      // creating a History inside a State.
      var modelProvider = new ModelExtensionProvider(GROUP);
      // When a History is created in a State without a template that carries DSElement,
      // StateCreateHistoryPerformer refuses if the State already has a History child.
      modelProvider.addPerformer(
        "Create",
        "History",
        "State",
        new StateCreateHistoryPerformer());

      // Start states and synchronization bars both get a background_color performer built with
      // black.
      modelProvider.addPerformer(
        "ReferenceProperty",
        "background_color",
        "Start State",
        new ColorPropertyPerformer("background_color", System.Drawing.Color.Black));

      modelProvider.addPerformer(
        "ReferenceProperty",
        "background_color",
        "Synchronization Bar",
        new ColorPropertyPerformer("background_color", System.Drawing.Color.Black));

      // A single instance serves all eight $name registrations below.
      var defaultPerformer = new NotEmptyElementNamePropertyPerformer();

      modelProvider.addPerformer(
        "CProperty",
        "$name",
        "State",
        defaultPerformer);
      modelProvider.addPerformer(
        "CProperty",
        "$name",
        "Start State",
        defaultPerformer);
      modelProvider.addPerformer(
        "CProperty",
        "$name",
        "End State",
        defaultPerformer);
      modelProvider.addPerformer(
        "CProperty",
        "$name",
        "Synchronization Bar",
        defaultPerformer);
      modelProvider.addPerformer(
        "CProperty",
        "$name",
        "History",
        defaultPerformer);
      modelProvider.addPerformer(
        "CProperty",
        "$name",
        "Deferred Event",
        defaultPerformer);
      modelProvider.addPerformer(
        "CProperty",
        "$name",
        "Internal Transition",
        defaultPerformer);
      modelProvider.addPerformer(
        "CProperty",
        "$name",
        "Transition",
        defaultPerformer);
      
      // One shared instance guards the five transition text fields. It vetoes values that contain
      // ( ) [ ] / or ^, because those characters split the combined label that
      // TransitionInplacePropertyPerformer parses back into these fields.
      var restPropPerformer = new RestrictedPropertyPerformer();
      modelProvider.addPerformer(
        "CProperty",
        "$event_name",
        "Transition",
        restPropPerformer);
      modelProvider.addPerformer(
        "CProperty",
        "$event_arguments",
        "Transition",
        restPropPerformer);
      modelProvider.addPerformer(
        "CProperty",
        "$action_expression",
        "Transition",
        restPropPerformer);
      modelProvider.addPerformer(
        "CProperty",
        "$guard_condition",
        "Transition",
        restPropPerformer);
      modelProvider.addPerformer(
        "CProperty",
        "$send_clause",
        "Transition",
        restPropPerformer);
      
      // Send time, receive time and constraint share the same
      // DelegatingToEntityPropertyPerformer.Instance.
      modelProvider.addPerformer(
        "ReferenceProperty",
        "$send_time",
        "Transition",
        DelegatingToEntityPropertyPerformer.Instance);
      modelProvider.addPerformer(
        "ReferenceProperty",
        "$receive_time",
        "Transition",
        DelegatingToEntityPropertyPerformer.Instance);
      modelProvider.addPerformer(
        "ReferenceProperty",
        "$constraint",
        "Transition",
        DelegatingToEntityPropertyPerformer.Instance);
      modelProvider.addPerformer(
        "ReferenceProperty",
        "@stereotype",
        "Transition",
        new EntityStereotypePropertyPerformer());

      // The $event_name reference property is edited in place as one label combining event,
      // arguments, guard, action and send clause, rather than as the bare event name.
      modelProvider.addPerformer(
        "ReferenceProperty",
        "$event_name",
        "Transition",
        new TransitionInplacePropertyPerformer());

      // Lists the five reference properties registered above as child references of a Transition.
      // Four of them also get visibility options further down, but @stereotype does not.
      modelProvider.addPerformer(
        "ChildReferences",
        "Transition",
        
        new Elrevia.Together.ModelBasics.DesignPerformers.PropertyReference.ChildPropertyReferencesPerformer(
        new string[] { 
          "$send_time",
          "$receive_time",
          "$constraint",
          "@stereotype",
          "$event_name"
        }
        )
      );

      // Each viewmap is keyed by a metaclass name declared in ModelPerformers, from the diagram
      // itself down to deferred events.
      var diagramProvider = new DiagramExtensionProvider(GROUP);

      diagramProvider.addViewmap(
        "State Diagram",
        new DiagramViewmap()
      );
      diagramProvider.addViewmap(
        "State",
        new StateViewmap()
      );
      diagramProvider.addViewmap(
        "Start State",
        new StartViewmap()
      );
      diagramProvider.addViewmap(
        "End State",
        new EndViewmap()
      );
      diagramProvider.addViewmap(
        "History",
        new HistoryViewmap()
      );
      diagramProvider.addViewmap(
        "Synchronization Bar",
        new SyncBarViewmap()
      );
      diagramProvider.addViewmap(
        "Transition",
        new TransitionLinkViewmap()
      );
      diagramProvider.addViewmap(
        "Internal Transition",
        new InternalTransitionViewmap()
      );
      diagramProvider.addViewmap(
        "Deferred Event",
        new DeferredEventViewmap()
      );

      // Attaches the transition's satellite (label) viewmaps to the Transition metaclass.
      ViewmapRegistrationUtil.addSatelliteViewmaps(
        diagramProvider,
        "Transition",
        TransitionLinkViewmap.getSatelliteViewmaps()
      );

      // Each label option below is wired in three steps: a setter for the option, a Transition
      // filter tying the option to one satellite property, and VisibilityHandler as its handler. A
      // new label option needs all three.
      diagramProvider.addConfigOptionSetter(
        "ViewManag.ShowLinkSendTime",
        ViewOptionSetter.Instance
      );
      diagramProvider.addFilter(
        "Transition",
        new SatteliteShapeFilter(
          "ViewManag.ShowLinkSendTime",
          "$send_time"
        )
      );
      diagramProvider.addConfigOptionHandler(
        "ViewManag.ShowLinkSendTime",
        VisibilityHandler.Instance
      );

      diagramProvider.addConfigOptionSetter(
        "ViewManag.ShowLinkReceiveTime",
        ViewOptionSetter.Instance
      );
      diagramProvider.addFilter(
        "Transition",
        new SatteliteShapeFilter(
          "ViewManag.ShowLinkReceiveTime",
          "$receive_time"
        )
      );
      diagramProvider.addConfigOptionHandler(
        "ViewManag.ShowLinkReceiveTime",
        VisibilityHandler.Instance
      );

      diagramProvider.addConfigOptionSetter(
        "ViewManag.ShowLinkEventName",
        ViewOptionSetter.Instance
      );
      diagramProvider.addFilter(
        "Transition",
        new SatteliteShapeFilter(
          "ViewManag.ShowLinkEventName",
          "$event_name"
        )
      );
      diagramProvider.addConfigOptionHandler(
        "ViewManag.ShowLinkEventName",
        VisibilityHandler.Instance
      );

      diagramProvider.addConfigOptionSetter(
        "ViewManag.ShowLinkConstraint",
        ViewOptionSetter.Instance
      );
      diagramProvider.addFilter(
        "Transition",
        new SatteliteShapeFilter(
          "ViewManag.ShowLinkConstraint",
          "$constraint"
        )
      );
      diagramProvider.addConfigOptionHandler(
        "ViewManag.ShowLinkConstraint",
        VisibilityHandler.Instance
      );
      

      // The four providers are loaded in a single call. The actions provider is also created and
      // loaded separately in OnInstall.
      ExtensionManagerAccess.Manager.Load(
        new IExtensionProvider[] {
          modelProvider,
          new StateChartDiagramActionsExtensionProvider(GROUP),
          new StateChartPropertyProvider(GROUP),
          diagramProvider 
      });
    }

    /// <summary>
    /// Loads only a new actions provider instance.
    /// </summary>
    override public void OnInstall()
    {
      ExtensionManagerAccess.Manager.Load(
        new StateChartDiagramActionsExtensionProvider(GROUP));
    }

    /// <summary>
    /// Images come from the executing assembly's resources. Most elements get three variants: a
    /// 32-pixel TransparentLarge image, a GreenSmall image whose name starts with tb_, and a
    /// TransparentSmall image whose name starts with tran_.
    /// </summary>
    private void LoadResources()
    {
      var resourceProvider = new ResourceExtensionProvider(
        GROUP,
        Assembly.GetExecutingAssembly());

      resourceProvider.addImageResource(
        "TransparentLarge",
        "Deferred Event",
        "deferred32");

      resourceProvider.addImageResource(
        "GreenSmall",
        "Deferred Event",
        "tb_deferred16");

      resourceProvider.addImageResource(
        "TransparentSmall",
        "Deferred Event",
        "tran_deferred16");

      resourceProvider.addImageResource(
        "TransparentLarge",
        "Internal Transition",
        "internal32");

      resourceProvider.addImageResource(
        "GreenSmall",
        "Internal Transition",
        "tb_internal16");

      resourceProvider.addImageResource(
        "TransparentSmall",
        "Internal Transition",
        "tran_internal16");

      resourceProvider.addImageResource(
        "TransparentLarge",
        "End State",
        "end32");

      resourceProvider.addImageResource(
        "GreenSmall",
        "End State",
        "tb_end16");

      resourceProvider.addImageResource(
        "TransparentSmall",
        "End State",
        "tran_end16");

      resourceProvider.addImageResource(
        "TransparentLarge",
        "History",
        "history32");

      resourceProvider.addImageResource(
        "GreenSmall",
        "History",
        "tb_history16");

      resourceProvider.addImageResource(
        "TransparentSmall",
        "History",
        "tran_history16");

      resourceProvider.addImageResource(
        "TransparentLarge",
        "Start State",
        "start32");

      resourceProvider.addImageResource(
        "GreenSmall",
        "Start State",
        "tb_start16");

      resourceProvider.addImageResource(
        "TransparentSmall",
        "Start State",
        "tran_start16");

      resourceProvider.addImageResource(
        "TransparentLarge",
        "State",
        "state32");

      resourceProvider.addImageResource(
        "GreenSmall",
        "State",
        "tb_state16");

      resourceProvider.addImageResource(
        "TransparentSmall",
        "State",
        "tran_state16");

      resourceProvider.addImageResource(
        "TransparentLarge",
        "State Diagram",
        "statechart_diagram32");

      resourceProvider.addImageResource(
        "GreenSmall",
        "State Diagram",
        "statechart_diagram16");

      resourceProvider.addImageResource(
        "TransparentSmall",
        "State Diagram",
        "tran_statechart_diagram16");

      // Synchronization Bar icons are chosen by the $orientation property. "vertical" selects the
      // vfork images and "horizontal" selects the hfork images, with null passed in the extra
      // argument slot.
      var vertical = new PropertyNameValues(
        "$orientation",
        new string[] { "vertical" });
      resourceProvider.addImageResource(
        "TransparentLarge",
        "Synchronization Bar",
        null,
        vertical,
        "vfork32");

      resourceProvider.addImageResource(
        "GreenSmall",
        "Synchronization Bar",
        null,
        vertical,
        "tb_vfork16");

      resourceProvider.addImageResource(
        "TransparentSmall",
        "Synchronization Bar",
        null,
        vertical,
        "tran_vfork16");

      var horizontal = new PropertyNameValues(
        "$orientation",
        new string[] { "horizontal" });
      resourceProvider.addImageResource(
        "TransparentLarge",
        "Synchronization Bar",
        null,
        horizontal,
        "hfork32");

      resourceProvider.addImageResource(
        "GreenSmall",
        "Synchronization Bar",
        null,
        horizontal,
        "tb_hfork16");

      resourceProvider.addImageResource(
        "TransparentSmall",
        "Synchronization Bar",
        null,
        horizontal,
        "tran_hfork16");

      // Transition registers only a GreenSmall image.
      resourceProvider.addImageResource(
        "GreenSmall",
        "Transition",
        "tb_transition_link16");

      // Runs from OnLoad before the model and diagram providers are loaded there.
      ExtensionManagerAccess.Manager.Load(
        resourceProvider);
    }

    /// <summary>
    /// Registers the nine state chart element types, plus Project and Package data that let those
    /// containers hold state chart elements.
    /// </summary>
    private void LoadMetadata()
    {
      var modelProvider = new ModelExtensionProvider(GROUP);
      modelProvider.addMetaData(new DiagramStateChartData());
      modelProvider.addMetaData(new StartData());
      modelProvider.addMetaData(new StateData());
      modelProvider.addMetaData(new EndData());
      modelProvider.addMetaData(new HistoryData());
      modelProvider.addMetaData(new ForkJoinData());
      modelProvider.addMetaData(new TransitionLinkData());
      modelProvider.addMetaData(new InternalTransitionData());
      modelProvider.addMetaData(new DeferredEventData());
      modelProvider.addMetaData(new ProjectData());
      modelProvider.addMetaData(new PackageData());
      modelProvider.addMetaData(new DesignPackageData());
      ExtensionManagerAccess.Manager.Load(modelProvider);
    }
  }
}
