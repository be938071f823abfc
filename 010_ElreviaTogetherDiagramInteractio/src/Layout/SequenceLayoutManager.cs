/*
 * Keeps a sequence diagram laid out as its elements change. Each change event is split into items
 * whose metaclass is a sequence element and all other items. The removed, added and reshaped
 * sequence elements are gathered and applied to the diagram. Then one of two things happens. If
 * the diagram reference carries an "enforceLayout" property, a full layout runs and the property
 * is cleared. Otherwise the SequenceLayout is told about each added and reshaped element by
 * metaclass, and the remaining items go to the base manager.
 */
using System;
using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.DiagramExtensions.Layout;
using Elrevia.Together.DrawingSurface.Util;
using System.Collections.Generic;

namespace Elrevia.Together.DiagramInteraction.Layout
{
    public class SequenceLayoutManager : DiagramLayoutManager
    {
    	/// <summary>
    	/// Keyed by diagram element and rebuilt at the start of every elementsChangedInt call, so
    	/// nothing carries over between events.
    	/// </summary>
    	LinkedHashtable removed, reshaped, added;
    	
    	/// <summary>
    	/// Created once per manager for its diagram. It receives the per-element add and reshape
    	/// notifications as well as the full optimization in doLayoutInt.
    	/// </summary>
    	SequenceLayout sequenceLayout;
    	
        public SequenceLayoutManager(IDiagramDrawing diagram) : base(diagram)
        {
        	sequenceLayout = new SequenceLayout(diagram);
        }
		
		/// <summary>
		/// Message and return links are reported to the base manager as ignored metaclasses. They
		/// also count as sequence elements in IsSequenceElement, so they land in interactionEvent
		/// rather than otherEvent.
		/// </summary>
		protected override IList getIgnoredElementsFrom()
		{
			return new ArrayList(new string[] { "Message Link", "Return Link" } );
		}
		
		/// <summary>
		/// Matches five metaclasses; any other metaclass returns false and is routed to the base
		/// handling.
		/// </summary>
		bool IsSequenceElement(IDiagramEventItem item)
		{
			bool result = false;			
			switch(item.DiagramElement.getMetaclass())
			{
				case "Object":
				case "Activation":
				case "Conditional Block":
				case "Message Link":
				case "Return Link":
					result = true;
					break;
			}
			
			return result;
		}
		
		protected override void elementsChangedInt(IDiagramEvent diagEvent)
		{
			// The two predicates are exact opposites, so every item ends up in exactly one of the
			// two filtered events.
			IDiagramEvent interactionEvent = diagEvent.copy(item => (IsSequenceElement(item)));
			IDiagramEvent otherEvent = diagEvent.copy(item => !(IsSequenceElement(item)));
			
			removed = new LinkedHashtable();
			reshaped = new LinkedHashtable();
			added = new LinkedHashtable();
			
			// Extract elements of interest
			ExtractDiagramElements(interactionEvent, 16384, removed, null, false);
            // The fourth argument passes the set built just before. Added elements are therefore
            // gathered after removed ones, and reshaped ones after added ones, so reordering these
            // calls changes what that argument holds.
            ExtractDiagramElements(interactionEvent, 131072, removed, null, false);
            ExtractDiagramElements(interactionEvent, 8192, added, removed, false);
            ExtractDiagramElements(interactionEvent, 32768, added, removed, false);
            ExtractDiagramElements(interactionEvent, 65536, added, removed, false);
            ExtractDiagramElements(interactionEvent, 3, reshaped, added, false);
			
            // Deletions are applied first. The added set is then replaced by its
            // sortEventsAsInherit ordering, which both the creation call and the notification loop
            // below use.
            selectedGroupDeletedInt(removed.Keys);
            added = sortEventsAsInherit(added);
            groupCreatedInt(added.Keys, false, true);
            
			selectedGroupReshapedInt(reshaped.Keys, false);
			
			// A non-null "enforceLayout" value triggers one full layout. Clearing it afterwards
			// returns the next change event to incremental handling. In this branch neither the
			// per-element notifications nor the base handling of other items run.
			object enforceLayout = ((Element)myDiagram.DiagramReference).getObjectPropertyValue("enforceLayout");
			if(enforceLayout != null)
			{
				doLayoutInt(false);
				((Element)myDiagram.DiagramReference).setObjectPropertyValue("enforceLayout", null); // remove property				
			}
			else
			{
				// There is no default case. Added keys come only from interactionEvent, so they
				// carry one of the five metaclasses matched by IsSequenceElement.
				foreach(IDiagramElement DE in added.Keys)
				{
					switch(DE.getMetaclass())
					{
		            	case "Object":						
		            		sequenceLayout.objectAdded(DE.ElementReference);
		            		break;
		            		
		            	case "Activation":
		            		sequenceLayout.activationAdded(DE.ElementReference);
		            		break;
		            		
		            	case "Conditional Block":
		            		sequenceLayout.statementAdded(DE.ElementReference);
		            		break;
		            		
		            	case "Message Link":
		            		sequenceLayout.messageAdded(DE.ElementReference);
		            		break;
		            		
		            	case "Return Link":
		            		sequenceLayout.returnAdded(DE.ElementReference);
		            		break;		            		
					}
				}
				
				// Reshape notifications are sent after all add notifications, so the layout
				// already knows about new elements when reshapes arrive.
				foreach(IDiagramElement DE in reshaped.Keys)
				{
					switch(DE.getMetaclass())
					{
		            	case "Object":						
		            		sequenceLayout.objectReshaped(DE.ElementReference);
		            		break;
		            		
		            	case "Activation":
		            		sequenceLayout.activationReshaped(DE.ElementReference);
		            		break;
		            		
		            	case "Conditional Block":
		            		sequenceLayout.statementReshaped(DE.ElementReference);
		            		break;
		            		
		            	case "Message Link":
		            		sequenceLayout.messageReshaped(DE.ElementReference);
		            		break;
		            		
		            	case "Return Link":
		            		sequenceLayout.returnReshaped(DE.ElementReference);
		            		break;
					}
				}
				
				// Sequence items take the no-feedback path, while every non-sequence item goes
				// through the base manager's normal change handling.
				elementsChangedNoFeedbackInt(interactionEvent);
				
				base.elementsChangedInt(otherEvent);
			}
		}
		
		/// <summary>
		/// Groups element references by metaclass and keeps input order within each list. For
		/// example, Object A, Activation B, Object C gives {"Object": [A, C], "Activation": [B]}.
		/// An empty collection gives an empty dictionary.
		/// </summary>
		Dictionary<string, List<Reference>> sortByMetaclass(ICollection diagels)
		{
			Dictionary<string, List<Reference>> dict = new Dictionary<string, List<Reference>>();
			foreach(IDiagramElement diagel in diagels)
			{
				string metaclass = diagel.getMetaclass();				
				List<Reference> list = null;
				dict.TryGetValue(metaclass, out list);
				if(list == null)
				{
					list = new List<Reference>();
					dict[metaclass] = list;
				}
				list.Add(diagel.ElementReference);
			}
			return dict;
		}
		
		/// <summary>
		/// Runs the sequence optimizer first, then passes every node under the root diagram node to
		/// selectedGroupReshapedInt.
		/// </summary>
		protected override void doLayoutInt(bool forPrinting)
		{
			sequenceLayout.optimizeAll();
			
			ICollection diakeys = getAllNodes(myDiagram.RootDiagramNode) as IList; // to prevent modification of collection
			selectedGroupReshapedInt(diakeys, false);
		}
		
		ICollection getAllNodes(IDiagramNode parent)
		{
			return Elrevia.Together.Diagram.Basics.Diagram.Util.DEUtil.GetDiagramNodes(parent, true);
		}
    }
}
