/*
 * Compares vertical diagram positions with model order on a sequence diagram. GetAnchor uses the
 * drawn Y positions of a parent's children to pick the child that a new element should be placed
 * next to. IsOrderChanged tells whether moving a node vertically passes any sibling.
 */
using System;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils
{
	internal class InteractionToolsHelper
	{
		/// <summary>
		/// Scans the listed child kinds in model order and skips links. It returns the first child
		/// drawn below newElementPosition, with before true. Otherwise it returns the last scanned
		/// child with before false, but only if that child is drawn; if not, it returns null.
		/// </summary>
		internal static Entity GetAnchor(Entity parent,ReferenceCollection refColl,
			Elrevia.Together.Diagram.Basics.Diagram.IDiagramDrawing diagram, int newElementPosition, ref bool before)
		{
			// Reset first so that callers see a defined value even when null is returned.
			before = true;
			Entity me = null;
			Entity container = parent;

			EntityEnumeration mec = ModelSearchHelper.Children(container, "SD20_ExecutionSpecification",
				"SD20_Int_InvocationSpecification", "SD20_Int_MountingRegion",
				"SD20_StateInvariant", "SD20_ActionExecutionSpecification", 
				"SD20_InteractionConstraint");
			
			while(mec.hasMoreElements())
			{
       
				Entity entity = mec.next();
                
				if(LinkHelper.IsLink(entity))
				{
					continue; 
				}
				
				me = entity;

				// search in OM model and check whether this child has corresponding diagram element
				Reference prRef = refColl.FindReferenceForOrigin(me);
				if(prRef != null)
				{
					Elrevia.Together.Diagram.Basics.Diagram.IDiagramElement prDr = diagram.getDiagramElement(prRef.getUniqueName().getID());

					if(prDr!= null)
					{
						// The comparison is strict, so a child drawn exactly at the new position
						// is not chosen.
						if(newElementPosition < prDr.Location.Y)
						{
							return me;
						}
					}
				}
				
			}
			
			if(me != null)
			{
				Reference prRef = refColl.FindReferenceForOrigin(me);
				if(prRef != null)
				{
					Elrevia.Together.Diagram.Basics.Diagram.IDiagramElement prDr = diagram.getDiagramElement(prRef.getUniqueName().getID());
					if(prDr != null)
					{
						before = false;
						return me;
					}
				}
			}
			
			return null;
		}


		/// <summary>
		/// Returns true when another non-link reference under the same parent is drawn strictly
		/// between the old and new Y. For example, old 100 and new 300 give true for a sibling at
		/// 200 and false for one at 300.
		/// </summary>
		internal static bool IsOrderChanged(Elrevia.Together.Diagram.Basics.Diagram.IDiagramNode moved, int newPos,
											Elrevia.Together.Diagram.Basics.Diagram.IDiagramDrawing diagram)
		{
			int oldPos = moved.Y;

			
			ReferenceEnumeration refEnum = moved.Parent.ElementReference.references();
			
			while(refEnum.hasMoreElements())
			{
				Reference currRef = refEnum.next();
				
				if(LinkHelper.IsLink(currRef))
				{
					continue;
				}
				
				if(moved.ElementReference != currRef)
				{
					Elrevia.Together.Diagram.Basics.Diagram.IDiagramElement drElem = diagram.getDiagramElement(currRef.getUniqueName().getID());
                    
					if(drElem.Y < Math.Max(oldPos,newPos) && drElem.Y > Math.Min(oldPos,newPos) )
						return true;
				}
				
			}

			return false;
		}
	}

}
