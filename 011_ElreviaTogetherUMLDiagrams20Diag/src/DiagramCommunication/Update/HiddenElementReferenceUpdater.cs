/*
 * Gives hidden elements no parent in a reference collection. It offers no parent entity, rejects
 * every proposed parent reference, and clears any draft parent.
 */
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.ModelBasics.BasicUpdaters;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.DiagramCommunication.Update{
    class HiddenElementReferenceUpdater : NodeReferenceUpdater{
		
        public override Entity getParentReferenceEntity(Entity origin, Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection refColl) {
            // A null result means no entity is offered as the parent reference for the origin.
            return null;
        }

        public override bool isValidParentReference(Entity origin, Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection refColl, Elrevia.Together.OpenAPI3.Model.Elements.Reference parentRef, Elrevia.Together.OpenAPI3.Model.Elements.Reference template) {
            return false;
        }

        public override void resolveParentReference(Entity origin, Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection refColl, ref Elrevia.Together.OpenAPI3.Model.Elements.Reference draftParent, Elrevia.Together.OpenAPI3.Model.Elements.Reference template) {
            // draftParent is passed by reference, so setting it to null discards whatever parent
            // the caller had proposed.
            draftParent = null;
        }
    }
}
