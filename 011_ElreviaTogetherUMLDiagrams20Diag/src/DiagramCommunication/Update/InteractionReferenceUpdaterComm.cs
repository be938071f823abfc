/*
 * Updates references for an interaction node in a communication diagram. Its child references are
 * limited to the interaction's lifelines. A parent reference is accepted only in a collection
 * whose metaclass is CommunicationDiagram20 and whose interaction is the origin's own parent.
 */
using System;
using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using Elrevia.Together.ModelBasics.BasicUpdaters;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.DiagramCommunication.Update{

	public class InteractionReferenceUpdaterComm : NodeReferenceUpdater{

        public override EntityEnumeration getChildReferenceEntities(Reference reference, ReferenceCollection refColl) {
            Entity originNode = reference.getEntity();
            ArrayList al = new ArrayList();
            EntityEnumeration ee = originNode.childEntities();
            while (ee.hasMoreElements()) {
                Entity e = ee.next();
                // Only direct children whose metaclass is exactly SD20_Lifeline are kept, and any
                // other child is dropped. An interaction without lifelines yields an empty
                // enumeration.
                if ("SD20_Lifeline".Equals(e.getUniqueName().getMetaclass())) {
                    al.Add(e);
                }
            }
            return EnumerationConverter.CreateEntityEnumeration(al);
        }

        public override bool isValidParentReference(Entity origin, ReferenceCollection refColl, Reference parentRef, Reference template) {
            if (!"CommunicationDiagram20".Equals(refColl.getUniqueName().getMetaclass()) ) {
                return false;
            }
            // The objects are compared by reference, so the interaction found for the collection
            // must be the very object that is the origin's parent.
            if (InteractionModelHelper.GetInteraction(refColl) != origin.getParent()) {
                return false;
            }
            return true;
        }
    }
}
