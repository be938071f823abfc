/*
 * After an entity moves, its dependants are refreshed through the shared utility; only the moved
 * entity is passed on, not the old identifier, old parent or parent reference. Two private helpers
 * for locating a diagram and checking references in it sit alongside.
 */
using System;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.UMLDiagrams1x.Common.Utils;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.Utils;

namespace Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers
{

    /**PostMovePerformer, to refresh dependants for moved elements, when class has been moved - 
     * name of dependant associations should be updated
     */
    internal class PostMovePerformer : BasicPostMovePerformer
    {
        public PostMovePerformer() : base()
        {
        }

        protected override void PostMove(Entity entity, String oldUin, Entity oldParent, Reference parentReference)
        {
            PerformerUtils.RefreshDepedantElements(entity);
        }

        private ReferenceCollection findReferenceCollection(Reference parentReference)
        {
            // The collection is the reference's owner when that owner is itself one; a package or
            // project owner yields its default class diagram instead, and any other owner or a
            // null reference gives null.
            ReferenceCollection result = null;
            if (parentReference != null)
            {
                Entity parentRefOwner = parentReference.getEntity();
                if (parentRefOwner is ReferenceCollection)
                {
                    result = (ReferenceCollection)parentRefOwner;
                }
                else
                {
                    //case of direct package reference
                    String metaTypeProperty = parentRefOwner.getUniqueName().getMetaclass();
                    if (metaTypeProperty == "Package" || metaTypeProperty == "Project")
                    {
                        result = ModelSearchHelper.FindDefaultClassDiagram(parentRefOwner);
                    }
                }
            }
            return result;
        }

        private bool isTopReferenceExists(ReferenceCollection diagram, Entity origin)
        {
            bool result = false;
            // Returns true as soon as one reference to the origin in the diagram sits directly
            // under a reference collection; if none does, the loop ends and false is returned.
            var references = diagram.FindReferencesForOrigin(origin, null);
            while (references.hasMoreElements())
            {
                Reference ref_ = references.next();
                if (ref_.getParentReference() is ReferenceCollection)
                {
                    result = true;
                    break;
                }
            }
            return result;
        }
    }
}
