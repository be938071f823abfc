/*
 * Creates a ConstraintLink child under an imported constraint's entity for each element the
 * constraint names. The constrained element is the supplier and the constraint is the client, both
 * given as their unique-name IDs in string form. IDs that do not resolve to an entity are logged
 * as "null" and skipped.
 */
using System;
using System.Collections;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Entity=Elrevia.Together.OpenAPI3.Model.Elements.Entity;
namespace Elrevia.Together.XMIExchange.updaters
{
	public class ConstraintLinkCreator:XMIElementUpdaterBase
	{
		public ConstraintLinkCreator():base()
		{
		}
		public override void  update(XMIElement element, XMIElement parent)
		{
			XMIConstraint constraint = (XMIConstraint) element;
			ArrayList constrainedElements = constraint.getConstrainedElements();
			Elrevia.Together.OpenAPI3.Model.Elements.Entity mine = constraint.getRwiElement();
			// Nothing happens unless the constraint has an entity and lists at least one
			// constrained element.
			if (mine != null && constrainedElements != null && constrainedElements.Count != 0)
			{
				System.Collections.IEnumerator enumerator = constrainedElements.GetEnumerator();
				while (enumerator.MoveNext())
				{
					// The list holds XMI IDs as strings, and each one is resolved to a model
					// entity in turn.
					System.String constrElemID = (System.String) enumerator.Current;
					Elrevia.Together.OpenAPI3.Model.Elements.Entity constrainedElement = XMIImportUtils.getRwiElement(constrElemID);
					Diagnostic.print("Creating Constraint Entity to " + constrElemID + "(" + (constrainedElement == null ? "null" : constrainedElement.getPropertyValue(XMIPropertySet.NAME)) + ")");
					if (constrainedElement != null)
					{
						// Each link starts as a new template from the constraint's own model and
						// is filled in before createChildLog attaches it.
						Elrevia.Together.OpenAPI3.Model.Elements.Entity relation = mine.getModel().createEntityTemplate();
						System.String idConstrainedElement = constrainedElement.getUniqueName().getID().ToString();
						System.String idConstraint = mine.getUniqueName().getID().ToString();
						XMIImportUtils.setPropertyThrow(relation, XMIPropertySet.SUPPLIER, idConstrainedElement);
						XMIImportUtils.setPropertyThrow(relation, XMIPropertySet.CLIENT, idConstraint);
						Diagnostic.print("Creating");
						XMIImportUtils.createChildLog("ConstraintLink", relation, mine);
					}
				}
			}
		}
	}
}
