/*
 * Registers the UML 1.5 activity diagram kinds with the host in two phases. OnPreload hands over
 * the element metadata first, which is the ProjectData.cs classes that say which kinds may contain
 * or link to which, and then runs the base preload. OnLoad runs at most once while Loaded stays
 * true. It loads image resources, then builds model, action, property and diagram providers and
 * hands all four to ExtensionManagerAccess.Manager.Load together. OnInstall loads only a fresh
 * action provider. Every provider is created with the same GROUP string, so all of them share one
 * group name.
 */
using System;
using System.Reflection;
using System.Drawing;

using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.Util;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.ModelBasics.DesignPerformers.PropertyReference;
using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;
using Elrevia.Together.UMLDiagrams1x.DiagramActivity.Actions;
using Elrevia.Together.UMLDiagrams1x.DiagramActivity.ModelPerformers;
using Elrevia.Together.UMLDiagrams1x.DiagramActivity.Properties;
using Elrevia.Together.UMLDiagrams1x.DiagramActivity.Shapes;

namespace Elrevia.Together.UMLDiagrams1x.DiagramActivity
{
    /// <summary>Used to load UML 1.5 Activity Diagram module's code.</summary>
    public class DiagramModule : TogetherPlugin
    {
        /// <summary>
        /// Group name given to every provider this module creates; changing it here changes the
        /// group of all of them at once.
        /// </summary>
        private const String GROUP = "Module.Diagram.Activity";

        /// <summary>
        /// Here is loaded all MetaData(which defines which kind of element can
        /// be in which kind of diagram, which kind of element accepts a given node,
        /// or which actions can be performed on which element in the Open Tool. 
        /// </summary>
        public override void OnPreload()
        {
            LoadMetadata();
            base.OnPreload();
        }

        /// <summary>
        /// Builds and loads everything beyond the metadata. The metaclass strings used below, such
        /// as "Activity", "Decision", "Swimlane" and "Object Flow", are the same names that the
        /// metadata classes in ProjectData.cs declare, so a renamed kind has to change in both
        /// places.
        /// </summary>
        public override void OnLoad()
        {
            // Repeated calls return here and do nothing. Loaded is set true before any work is
            // done, so if a later step throws, a second call still returns here instead of running
            // the steps again.
            if (Loaded)
            {
                return;
            }
            Loaded = true;
            // Image resources go to the host in their own Load call, before the model and diagram
            // providers below are even built.
            LoadResources();
            ModelExtensionProvider modelExtension = new ModelExtensionProvider(GROUP);
            // The color performer for Swimlane's background_color is built with
            // Color.FromArgb(200, 200, 200), an opaque light gray, because the three-argument
            // overload sets alpha to 255.
            PropertyPerformer bkColor = new ColorPropertyPerformer("background_color",
                Color.FromArgb(200, 200, 200));

            modelExtension.addPerformer(
                "ReferenceProperty",
                "background_color",
                "Swimlane",
                bkColor
            );

            // One NotEmptyElementNamePropertyPerformer instance is shared by the "$name" CProperty
            // registrations of six kinds: Activity, Decision, Signal Receipt, Signal Sending,
            // Swimlane and Object Flow.
            Elrevia.Together.ModelBasics.DesignPerformers.PropertyPerformer nonEmptyNamePerformer = new Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers.NotEmptyElementNamePropertyPerformer();
            modelExtension.addPerformer(
                "CProperty",
                "$name",
                "Activity",
                nonEmptyNamePerformer
                );
            modelExtension.addPerformer(
                "CProperty",
                "$name",
                "Decision",
                nonEmptyNamePerformer
                );
            modelExtension.addPerformer(
                "CProperty",
                "$name",
                "Signal Receipt",
                nonEmptyNamePerformer
                );
            modelExtension.addPerformer(
                "CProperty",
                "$name",
                "Signal Sending",
                nonEmptyNamePerformer
                );
            modelExtension.addPerformer(
                "CProperty",
                "$name",
                "Swimlane",
                nonEmptyNamePerformer
                );
            modelExtension.addPerformer(
                "CProperty",
                "$name",
                "Object Flow",
                nonEmptyNamePerformer
                );

            // ObjectFlow label, stereotype and childreferences:
            modelExtension.addPerformer(
                "ReferenceProperty",
                "@label",
                "Object Flow",
                DelegatingToEntityPropertyPerformer.Instance
            );
            // Object Flow gets its own EntityStereotypePropertyPerformer instance for @stereotype,
            // while its @label uses the shared DelegatingToEntityPropertyPerformer.Instance.
            modelExtension.addPerformer(
                "ReferenceProperty",
                "@stereotype",
                "Object Flow",
                new EntityStereotypePropertyPerformer()
            );
            // The child-reference list names exactly the two reference properties registered just
            // above for Object Flow. Decision ($name) and Synchronization Bar (@syncCondition)
            // follow the same pairing below, so keep each list in step with its ReferenceProperty
            // registrations.
            modelExtension.addPerformer(
                "ChildReferences",
                "Object Flow",
                new ChildPropertyReferencesPerformer(
                    new String[]{"@label", "@stereotype"})
            );
            // Decision name and childreferences:
            modelExtension.addPerformer(
                "ReferenceProperty",
                "$name",
                "Decision",
                DelegatingToEntityPropertyPerformer.Instance
            );
            // Together with the registration just above, Decision's $name carries two performers:
            // the shared non-empty-name CProperty one and the delegating ReferenceProperty one.
            modelExtension.addPerformer(
                "ChildReferences",
                "Decision",
                new ChildPropertyReferencesPerformer(
                    new String[]{"$name"})
            );
            // Fork Join syncCondition and childreferences:
            modelExtension.addPerformer(
                "ReferenceProperty",
                "@syncCondition",
                "Synchronization Bar",
                DelegatingToEntityPropertyPerformer.Instance
            );
            // Within this method Synchronization Bar gets only reference performers; it has no
            // CProperty name check like the six kinds above.
            modelExtension.addPerformer(
                "ChildReferences",
                "Synchronization Bar",
                new ChildPropertyReferencesPerformer(
                    new String[]{"@syncCondition"})
            );

            // Maps each metaclass name to the viewmap that builds its shape, in a separate diagram
            // provider with the same GROUP.
            DiagramExtensionProvider diagramExtension = new DiagramExtensionProvider(GROUP);

            //Metamodel entity->Viewmap mappings                       
            diagramExtension.addViewmap(
                "Activity Diagram",
                new DiagramViewmap()
            );
            // The Activity viewmap builds an ActivityShape with Internal Transition and Deferred
            // Event compartments, the two child kinds ActivityData allows.
            diagramExtension.addViewmap(
                "Activity",
                new ActivityViewmap()
            );
            diagramExtension.addViewmap(
                "Decision",
                new DecisionViewmap()
            );
            diagramExtension.addViewmap(
                "Signal Receipt",
                new SignalReceiptViewmap()
            );
            diagramExtension.addViewmap(
                "Signal Sending",
                new SignalSendingViewmap()
            );
            diagramExtension.addViewmap(
                "Swimlane",
                new SwimLaneViewmap()
            );
            diagramExtension.addViewmap(
                "Object Flow",
                new ObjectFlowLinkViewmap()
            );
            // Satellite-View-mappings
            diagramExtension.addSatelliteViewmap(
                "$name", "Decision", new PropertySatelliteViewmap("$name")
            );
            // Satellite viewmaps cover the same property names the ChildReferences lists give for
            // Decision and Synchronization Bar; Object Flow's come from
            // ObjectFlowLinkViewmap.getSatelliteViewmaps() in the next call.
            diagramExtension.addSatelliteViewmap(
                "@syncCondition", "Synchronization Bar",
                new PropertySatelliteViewmap("@syncCondition")
            );
            // Object Flow's Satellite-View-mappings
            ViewmapRegistrationUtil.addSatelliteViewmaps(
                diagramExtension,
                "Object Flow",
                ObjectFlowLinkViewmap.getSatelliteViewmaps()
            );
            // All four providers built in this method go to the host in one Load call; the action
            // provider is a new instance, separate from the one OnInstall creates.
            ExtensionManagerAccess.Manager.Load(
                    modelExtension,
                    new ActivityDiagramActionsExtensionProvider(GROUP),
                    new ActivityPropertyProvider(GROUP),
                    diagramExtension
            );
        }

        /// <summary>
        /// Here we write code which should be executed immediately after the module is successfully installed. We are interested only in the Actions.
        /// </summary>
        public override void OnInstall()
        {
            // Only the actions are loaded at install time; resources, performers, properties and
            // viewmaps are loaded by OnLoad, not here.
            ExtensionManagerAccess.Manager.Load(
                    new ActivityDiagramActionsExtensionProvider(GROUP)
            );
        }

        /// <summary>
        /// Images are looked up in this assembly via Assembly.GetExecutingAssembly(). Each node
        /// kind below gets three entries, keyed TransparentLarge, GreenSmall and TransparentSmall.
        /// </summary>
        private void LoadResources()
        {
            ResourceExtensionProvider resourceExtProvider =
                new ResourceExtensionProvider(GROUP, Assembly.GetExecutingAssembly());

            resourceExtProvider.addImageResource("TransparentLarge", "Activity Diagram", "activity_diagram32");
            resourceExtProvider.addImageResource("GreenSmall", "Activity Diagram", "activity_diagram16");
            resourceExtProvider.addImageResource("TransparentSmall", "Activity Diagram", "tran_activity_diagram16");

            resourceExtProvider.addImageResource("TransparentLarge", "Activity", "activity32");
            resourceExtProvider.addImageResource("GreenSmall", "Activity", "tb_activity16");
            resourceExtProvider.addImageResource("TransparentSmall", "Activity", "tran_activity16");

            resourceExtProvider.addImageResource("TransparentLarge", "Decision", "decision32");
            resourceExtProvider.addImageResource("GreenSmall", "Decision", "tb_decision16");
            resourceExtProvider.addImageResource("TransparentSmall", "Decision", "tran_decision16");

            resourceExtProvider.addImageResource("TransparentLarge", "Signal Receipt", "signal_receipt32");
            resourceExtProvider.addImageResource("GreenSmall", "Signal Receipt", "tb_signalreceipt16");
            resourceExtProvider.addImageResource("TransparentSmall", "Signal Receipt", "tran_signal_receipt16");

            resourceExtProvider.addImageResource("TransparentLarge", "Signal Sending", "signal_send32");
            resourceExtProvider.addImageResource("GreenSmall", "Signal Sending", "tb_signalsend16");
            resourceExtProvider.addImageResource("TransparentSmall", "Signal Sending", "tran_signal_send16");

            resourceExtProvider.addImageResource("TransparentLarge", "Swimlane", "swimlane32");
            resourceExtProvider.addImageResource("GreenSmall", "Swimlane", "tb_swimlane16");
            resourceExtProvider.addImageResource("TransparentSmall", "Swimlane", "tran_swimlane16");

            // Object Flow, the only link kind given an image here, registers just a GreenSmall
            // entry.
            resourceExtProvider.addImageResource("GreenSmall", "Object Flow", "tb_objectflow_link16");
            ExtensionManagerAccess.Manager.Load(resourceExtProvider);
        }

        /// <summary>Here is loaded all MetaData(which defines which kind of element can
        /// be in which kind of diagram, which kind of element accepts a given node,
        /// or which actions can be performed on which element in the Open Tool.</summary>
        private void LoadMetadata()
        {
            // Nineteen metadata objects go into one provider: the diagram, node and link kinds,
            // plus ProjectData, PackageData and DesignPackageData. Those last three each allow the
            // same eleven child kinds, so a project and both kinds of namespace can hold activity
            // elements.
            ModelExtensionProvider modelExtensionProvider = new ModelExtensionProvider(GROUP);

            modelExtensionProvider.addMetaData(new DiagramActivityData());
            modelExtensionProvider.addMetaData(new ActivityData());
            modelExtensionProvider.addMetaData(new DecisionData());
            modelExtensionProvider.addMetaData(new SignalReceiptData());
            modelExtensionProvider.addMetaData(new SignalSendingData());
            modelExtensionProvider.addMetaData(new StartData());
            modelExtensionProvider.addMetaData(new EndData());
            modelExtensionProvider.addMetaData(new StateData());
            modelExtensionProvider.addMetaData(new HistoryData());
            modelExtensionProvider.addMetaData(new ForkJoinData());
            modelExtensionProvider.addMetaData(new SwimLaneData());
            modelExtensionProvider.addMetaData(new TransitionLinkData());
            modelExtensionProvider.addMetaData(new ObjectFlowLinkData());
            modelExtensionProvider.addMetaData(new InternalTransitionData());
            modelExtensionProvider.addMetaData(new DeferredEventData());
            modelExtensionProvider.addMetaData(new ObjectData());
            modelExtensionProvider.addMetaData(new ProjectData());
            modelExtensionProvider.addMetaData(new PackageData());
            modelExtensionProvider.addMetaData(new DesignPackageData());

            // The provider is loaded only after all nineteen entries are added.
            ExtensionManagerAccess.Manager.Load(modelExtensionProvider);
        }
    }
}
