/*
 * After a reference is created in a reference collection, it clears the reference's
 * "$shortcutReference". If the collection is not yet linked to an interaction, it links the
 * collection to the new reference's entity and links that interaction's receive executions to its
 * send invocations. A VetoException from any step is swallowed, so the creation is kept and the
 * remaining steps are skipped.
 */
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;
using Elrevia.Together.ModelBasics.BasicPerformers;
using TOG = Elrevia.Together.OpenAPI3.Model;

namespace Elrevia.Together
{
    namespace UMLDiagrams20
    {
        namespace DiagramInteraction.ModelPerformers
        {
            public class InteractionPostCreateReferencePerformer : BasicPostReferenceCreatePerformer
            {
                override protected void PostCreate(Reference parent, Reference child, ReferenceCollection refCollection)
                {
                    try
                    {
                        // The value is cleared first, so it happens even when a later step is
                        // vetoed.
                        child.setPropertyValue("$shortcutReference", "");
						Entity interaction = InteractionModelHelper.GetInteraction(refCollection);

						// Only the first reference into an unlinked collection creates the link.
						// Later references leave the existing link alone.
						if (interaction == null) {
							interaction = child.getEntity();
							InteractionModelHelper.LinkReferenceCollectionToInteraction(refCollection, interaction);
							InteractionModelHelper.LinkReceiveExecutionsToSendInvocations(interaction);
						}
                    }
                    catch (VetoException)
                    {
                    }
                }
            }
        }
    }
}
