/*
 * Registers the model-side behaviour of the communication diagram kind. The performers cover its
 * reference collection, post-creation under a package, project or design namespace, child entities
 * linked to the interaction, the "_interaction" property and paste. Reference updaters follow for
 * the collection and for each node and link kind the diagram holds. The constructor registers the
 * performers before the updaters.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;

using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

using Elrevia.Together.UMLDiagrams20.DiagramInteraction.ModelPerformers;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.DiagramCommunication.Update;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Update;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.DiagramCommunication.ModelPerformers
{
    internal class ModelProvider
        : ModelExtensionProvider
    {
        public ModelProvider(string group)
            : base(group)
        {
            this.registerPerformers();
            this.registerUpdaters();
        }

        private void registerPerformers()
        {
            //RefCollection performers
            this.addPerformer("RefCollection", CommunicationDiagramConstants.DIAGRAM_KIND, new InteractionRefCollectionPerformer());
            // The same performer type is registered once per owner kind (package, project, design
            // namespace), each with its own instance, so a new owner kind needs its own entry.
            this.addPerformer("PostCreateReferenceCollection", CommunicationDiagramConstants.DIAGRAM_KIND,
                ModelConstants.PACKAGE, new InteractionRCPostCreatePerformer());
            this.addPerformer("PostCreateReferenceCollection", CommunicationDiagramConstants.DIAGRAM_KIND,
                ModelConstants.PROJECT, new InteractionRCPostCreatePerformer());
            this.addPerformer("PostCreateReferenceCollection", CommunicationDiagramConstants.DIAGRAM_KIND,
                CommunicationDiagramConstants.DESIGN_NAMESPACE, new InteractionRCPostCreatePerformer());

            //add child with link to the interaction
            this.addPerformer("ChildEntities", CommunicationDiagramConstants.DIAGRAM_KIND,
                new InteractionDiagram20ChildLinksPerformer());

            //link to interaction
            this.addPerformer("CProperty", "_interaction", CommunicationDiagramConstants.DIAGRAM_KIND,
                new InteractionRCInteractionPropertyPerformer());

            //Paste
            this.addPerformer("PasteElement", CommunicationDiagramConstants.DIAGRAM_KIND, new InteractionRCPastePerformer());
        }

        /// <summary>
        /// Node updaters are keyed by element kind and diagram kind; messages are the only kind
        /// here registered through the link updater call.
        /// </summary>
        private void registerUpdaters()
        {
            //RefCollection updaters
            this.addReferenceCollectionUpdater(CommunicationDiagramConstants.DIAGRAM_KIND, new InteractionRCUpdater());
            //ReferenceHiders
            this.addNodeReferenceUpdater(CommunicationDiagramConstants.SD_EXEC_SPEC, CommunicationDiagramConstants.DIAGRAM_KIND, new HiddenElementReferenceUpdater());
            // Invocation specifications, mounting regions, combined fragments and interaction uses
            // get the same HiddenElementReferenceUpdater type as execution specifications, each as
            // a separate instance.
            this.addNodeReferenceUpdater(CommunicationDiagramConstants.SD_INT_INVOC_SPEC, CommunicationDiagramConstants.DIAGRAM_KIND, new HiddenElementReferenceUpdater());
            this.addNodeReferenceUpdater(CommunicationDiagramConstants.SD_INT_MOUNTINGREGION, CommunicationDiagramConstants.DIAGRAM_KIND, new HiddenElementReferenceUpdater());
            this.addNodeReferenceUpdater(CommunicationDiagramConstants.SD_COMBINED_FRAGMENT, CommunicationDiagramConstants.DIAGRAM_KIND, new HiddenElementReferenceUpdater());
            this.addNodeReferenceUpdater(CommunicationDiagramConstants.SD_INTERACTIONUSE, CommunicationDiagramConstants.DIAGRAM_KIND, new HiddenElementReferenceUpdater());

            // Lifelines and the interaction node get updaters of their own instead of the
            // hidden-element one.
            this.addNodeReferenceUpdater(CommunicationDiagramConstants.SD_LIFELINE, CommunicationDiagramConstants.DIAGRAM_KIND,
                new LifelineReferenceUpdater());
            this.addNodeReferenceUpdater(CommunicationDiagramConstants.SD_INTERACTION, CommunicationDiagramConstants.DIAGRAM_KIND,
                new InteractionReferenceUpdaterComm());
            this.addLinkReferenceUpdater(CommunicationDiagramConstants.SD_MESSAGE, CommunicationDiagramConstants.DIAGRAM_KIND,
                new MessageReferenceUpdater());
        }
    }
}
