namespace Elrevia.Together.Diagram.Basics.Diagram.Util {

	using System;
	using System.Collections;
	using Elrevia.Together.OpenAPI3.Model.Elements;
	using Elrevia.Together.OpenAPI3.Model.Utils;
	using Elrevia.Together.OpenAPI3.Model.Enums;
	using Elrevia.Together.OpenAPI3.Actions;
	using Elrevia.Together.InternalAPI.Util;

	/// <summary> Utility class for <see cref="IDiagramElement"/>.
	/// </summary>
	public class DEUtil {	
		
		/// <summary> Returns the diagram element that has reference identical to parent
		/// reference of diagram element. If the diagram element reference have no
		/// parent reference then it returns null.
		/// </summary>
		/// <param name="diagel">Diagram element for get the parent
		/// </param>
		/// <returns> the parent diagram element of diagel
		/// </returns>
		public static IDiagramElement GetParentOfReferencedPropertyElement(IDiagramElement diagel) {
			// A deleted reference yields null without asking for its parent.
			Reference r = diagel.ElementReference;
			if (!r.isDeleted()) {
				if (r.IsPropertyReference)
				{
					Reference parentReference = r.getParentReference();
					if (parentReference != null) 
					{
						// The parent is looked up on this element's own diagram by the parent
						// reference's ID; null if that parent has no element on the diagram.
						return diagel.Diagram.getDiagramElement(parentReference.getUniqueName().getID());
					}
				}
			} 
			return null;
		}
				
		
		/// <summary> Returns the diagram elements that have reference identical to the
		/// property reference of diagram element. If the diagram element
		/// reference have no property reference then it returns empty collection.
		/// </summary>
		/// <param name="diagel">Diagram element has the property reference
		/// </param>
		/// <returns> collection of property diagram elements of diagram element
		/// </returns>
		public static System.Collections.ICollection GetReferencedPropertyElements(IDiagramElement diagel) 
		{
			// Property references with no element on the diagram are skipped, so the result may be
			// shorter than the reference list, or empty.
			System.Collections.ArrayList propertyDiagramElements = new System.Collections.ArrayList();
			ReferenceEnumeration enumeration = diagel.ElementReference.propertyReferences();
			while (enumeration.hasMoreElements()) {
				Reference r = enumeration.next();
				int id = r.getUniqueName().getID();
				IDiagramElement propertyDiagramElement = diagel.Diagram.getDiagramElement(id);
				if (propertyDiagramElement != null) {
					propertyDiagramElements.Add(propertyDiagramElement);
				}
			}
			
			return propertyDiagramElements;
		}
		
		
		/// <summary> Returns the diagram element that has reference identical to property
		/// reference of diagram element and has the 'referenced_property'
		/// property value identical to parameter name propertyName.
		/// </summary>
		/// <param name="diagel">Diagram element has the property reference
		/// </param>
		/// <param name="propertyName">Searches name of the property
		/// </param>
		/// <returns> property diagram element of diagram element with propertyName
		/// name
		/// </returns>
		public static IDiagramElement GetReferencedPropertyElement(IDiagramElement diagel, System.String propertyName) {
			IDiagramElement result = null;
			ReferenceEnumeration enumeration = diagel.ElementReference.propertyReferences();
			while (enumeration.hasMoreElements()) {
				Reference r = enumeration.next();
				// References without a "referenced_property" value never match; the first match
				// wins, even if its diagram element is null.
				System.String prop = r.getPropertyValue(@"referenced_property");
				if (prop != null && propertyName == prop) {
					result = diagel.Diagram.getDiagramElement(r.getUniqueName().getID());
					break;
				}
			}
			
			return result;
		}
		
		/// <summary> Returns the diagram elements with given parent. If recursive flag is
		/// false only direct children (diagram elements are children of that
		/// parent) are evaluated otherwise all children, grand children etc.
		/// </summary>
		/// <param name="diagel">Diagram element has the children
		/// </param>
		/// <param name="recursive">The nodes are searched recursive or not
		/// </param>
		/// <returns> the diagram elements which are the children of parent (found
		/// recursively or not)
		/// </returns>
		public static System.Collections.ICollection GetDiagramNodes(IDiagramElement diagel, bool recursive) {
			// Only IDiagramNode children are collected; with recursive set, a node's descendants
			// are added before the node itself. An element without a container gives an empty
			// result.
			System.Collections.ArrayList resultSet = new System.Collections.ArrayList();
			if (diagel.ElementContainer != null) {
				foreach (IDiagramElement childDiagElement in diagel.ElementContainer.getDiagramElements()) {
					if (childDiagElement is IDiagramNode) {
                        if (recursive)
                        {
							resultSet.AddRange(GetDiagramNodes(childDiagElement, recursive));
						}
						resultSet.Add(childDiagElement);
					}
				}		
			}
			
			return resultSet;
		}
		

		/// <summary> Determines if the <see cref="IDiagramElement"/> is top-level element in
		/// the <see cref="IDiagramElementContainer"/>.
		/// </summary>
		/// <param name="diagElem">Diagram element represent the model element
		/// </param>
		/// <returns> true if parent element of diagram element is null
		/// </returns>
		public static bool IsTopLevelElement(IDiagramElement diagElem) {
			// Top level means the parent is the diagram root, whose own parent is null; this
			// assumes Parent is never null here.
			return diagElem.Parent.Parent == null;
		}
		
		
		/// <summary> Determines if a diagram element that has some reference is a diagram
		/// element on the diagram. If there are more diagram elements that have
		/// the same elementId.
		/// </summary>
		/// <param name="diagel">Diagram element represent the model element
		/// </param>
		/// <returns> true if the diagram element is on the diagram and is the
		/// diagram element with the given element id.
		/// </returns>
		public static bool IsElementOnDiagram(IDiagramElement diagel) 
		{
			// Another element with the same Id on the diagram makes this false; only the very
			// instance registered under that Id counts.
			IDiagramElement tmpDiagEl = diagel.Diagram.getDiagramElement(diagel.Id);
			return tmpDiagEl != null && object.ReferenceEquals(diagel, tmpDiagEl);
		}


        /// <summary> Determines if a model element is a link.
		/// </summary>
		/// <param name="reference">Model element
		/// </param>
		/// <returns> true if the model element is a link.
		/// </returns>
		public static bool IsLink(Reference reference) 
		{
			return LinkHelper.IsLink(reference.getEntity());
		}

        /// <summary>
        /// Accepts a Reference (resolved to its entity) or an Entity; any other Element, or null,
        /// gives null.
        /// </summary>
        public static Entity GetEntity(Element element)
        {
            if (element == null)
            {
                return null;
            }
            if (element is Reference)
            {
                return ((Reference)element).getEntity();
            }
            return element as Entity;
        }


        /// <summary> Extracts the diagram elements from the diagram event group into a
		/// hashtable.
		/// </summary>
		/// <param name="diagEventGroup">the diagram event group
		/// </param>
		/// <param name="category">the category to extract elements from
		/// </param>
		/// <param name="elements">the hashtable to which they are added
		/// </param>
		public static void ExtractDiagramElements(IDiagramEventGroup diagEventGroup, int category, LinkedHashtable elements, bool parentalSort)
		{
			// Null from the event group means nothing to extract; the table is left untouched.
			IDiagramEventItem[] items = diagEventGroup.getEventItems(category, parentalSort);
			if (items == null)
				return ;

			int sIndex = 0;
			IDiagramEventItem item;
			while (sIndex < items.Length)
			{
				item = items[sIndex];
				// When two items share an ElementId, the first one kept wins; later duplicates are
				// ignored.
				if (!elements.ContainsKey(item.ElementId))
					elements.Add(item.ElementId, item.DiagramElement);
				++sIndex;
			}
		}

		
		/// <summary>
		/// Climbs from climbFromDiagel up the parent chain to the ancestor whose Parent is the
		/// given parent, returning null if the root is passed without a match.
		/// </summary>
		public static IDiagramElement GetElementWithParent(IDiagramElement climbFromDiagel, IDiagramElement parent)
		{
			if (climbFromDiagel == null) 
			{
				return null;
			}
			else if (climbFromDiagel.Parent != parent) 
			{
				return GetElementWithParent(climbFromDiagel.Parent, parent);
			}

			return climbFromDiagel;
		}


        public static void ApplyAction(Element subject, System.String actionId)
        {
            IActionContext cont = ActionsAccess.ContextCreator.CreateContext(ActionUseArea.DIAGRAM_UA, subject);
            Elrevia.Together.OpenAPI3.Actions.IAction action = ActionsAccess.ActionRegistry.GetAction(actionId);
            // The action runs only when it can apply in the diagram use area; it goes through the
            // undoable path so it can be undone.
            if (action.CanApply(cont))
            {
                ActionsUtil.ExecuteUndoableAction(action, cont);
            }
		}
	}
}
