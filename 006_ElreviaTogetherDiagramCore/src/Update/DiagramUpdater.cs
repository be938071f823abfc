/*
 * Keeps a diagram's elements in step with the model, either by rebuilding everything under the
 * root node or by replaying the model's delta for this one diagram. Each call to update or
 * updateViewmap starts a new DiagramUpdateDelta in a shared field, and the private helpers read
 * the diagram from it, so they only work while such a delta exists. The delta-based path deletes,
 * adds, moves and then modifies elements in that order, collecting parents whose views must be
 * refreshed at the end. Links that cannot be placed yet wait in myLinksToUpdate and are resolved
 * in rounds by updateLinks. reset disposes deleted elements and clears this state between updates.
 */
using System;
using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.Diagram.Basics.Diagram;

namespace Elrevia.Together.Diagram.Core.Update
{
	///Summary
	///	Do all necessary updated on the diagram.
	internal class DiagramUpdater : NodeUpdater
	{
		///	 Summary
		///		Get (an build, if not available) the singleton instance.
		internal static DiagramUpdater Instance
		{
			get
			{
				// Created on first access; every caller then shares the same delta and link queue,
				// which is also why UpdaterAccess hands this instance out for every root node.
				if(myInstance == null)
                {
                    myInstance = new DiagramUpdater();
                }
				return myInstance;
			}
		}

		///	 Summary
		///		Get the diagram updates delta.
		internal DiagramUpdateDelta UpdateDelta {
			get {
				return myDelta; 
			}
		}

		///	 Summary
		///		Get all links that should be updated in addition to those within the delta.
		internal Elrevia.Together.InternalAPI.Util.LinkedHashtable LinksToUpdate {			
			get { return myLinksToUpdate; }
		}

		///	 Summary
		///		Reset the updater.
		internal void reset()
		{
			if(myDelta != null)
			{
				// Elements removed during the last update are disposed here, after callers have
				// had the chance to read them from the delta.
				foreach(IDiagramElement diagel in myDelta.DeletedDiagramElements)					
				{
					diagel.Dispose();
				}
				
				myDelta.reset();
				// Until the next update creates a delta, UpdateDelta is null and any helper that
				// reads UpdateDelta.Diagram would fail.
				myDelta = null;
			}
			// Queued links are dropped even when there was no delta to reset.
			myLinksToUpdate.Clear();
		}
		
		///	 Summary
		///		Add the diagram element to the container.
		protected override bool addElementToContainer(IDiagramElement diagel, Diagram diagram, IViewmap parentViewmap) {
            // Elements at the top level go straight into the diagram's own container; the parent
            // viewmap is not used here.
            return diagram.DiagramContainer.addDiagramElement(diagel);
		}
		
		///	 Summary
		///		Remove the diagram element from the container.
		protected override bool removeElementFromContainer(IDiagramElement diagel, Diagram diagram) {
            return diagram.DiagramContainer.removeDiagramElement(diagel);
		}

		///	 Summary
		///		Build the diagram elements below the specified one
		internal DiagramUpdateDelta updateViewmap(Diagram diagram, bool recursive, bool initial) {
            myDelta = new DiagramUpdateDelta(diagram, true);
            // Calls the overload below, which hands each child of the root to the updater
            // UpdaterAccess picks for it.
            updateViewmap(diagram.RootDiagramNode, recursive, initial);
			return myDelta;
		}		

		///	 Summary
		///		Build the diagram elements below the specified one
		protected internal override void updateViewmap(IDiagramElement diagel, bool recursive, bool initial) {
			// Call update on all child diagram elements
            foreach(IDiagramElement child in diagel.ElementContainer.getDiagramElements())
                UpdaterAccess.Instance.getUpdater(child).updateViewmap(child, recursive, initial);
		}

		///	 Summary
		///		Update the referenced element.
		internal override void updateElement(IDiagramElement diagel) {
			updateChildren(diagel, true);
		}
		
		///	 Summary
		///		Perform a total or delta-based (if applicable and if non total is requested) update on the diagram.
		internal DiagramUpdateDelta update(Diagram diagram, bool total) {
			myDelta = new DiagramUpdateDelta(diagram, total);
			// A total update is done even when a delta update was requested if the model delta
			// reports that one is required.
			if(total || ModelAccess.getInstance().getModelDelta().isTotalUpdateRequired()) {
				updateTotal(diagram);
			}
			else {
				updateByDelta(diagram);
			}
			return myDelta;
		}
	
		///	 Summary
		///		Perform a total update on the diagram.
		private void updateTotal(Diagram diagram) {
            updateElement(diagram.RootDiagramNode); 
            // Resolves the links queued while the children were updated; the new set only collects
            // link endpoints, which a total update does not refresh separately.
            updateLinks(new Elrevia.Together.InternalAPI.Util.Hashset());            
		}

		///	 Summary
		///		Perform an update on the diagram based on the internal delta.
		private void updateByDelta(Diagram diagram) {          
			// retrieve the intermodel delta
			var diaRef = ModelAccess.getInstance().getModelDelta();
			// process only the changes of our diagram
			var delta = diaRef.getReferenceCollectionDelta(((Elrevia.Together.OpenAPI3.Model.Elements.Element)diagram.DiagramReference).getUniqueName().getID());			
			// Parents and link endpoints whose views are refreshed at the end; it can receive null
			// entries, which the final loop skips.
			var elementsToUpdate = new Elrevia.Together.InternalAPI.Util.Hashset();
			IDiagramElement diagramElement = null;
			// first delete all elements
			Elrevia.Together.OpenAPI3.Model.Enums.IIdEnumerator deletedIds = delta.getDeletedElements();
			// Deletions run first because addElement ignores ids that are still on the diagram, so
			// re-added elements would otherwise be skipped.
			while(deletedIds.MoveNext()) {
				deleteElement(deletedIds.CurrentId, elementsToUpdate);
			}			

			// then all new elements
			var newIds = delta.getNewElements();
			while(newIds.MoveNext()) {
				diagramElement = addElement(newIds.CurrentId);					
				if(diagramElement != null) {
					// A new element changes its parent's content, so the parent's view is
					// refreshed later.
					elementsToUpdate.Add(diagramElement.Parent);
				}
			}
			
			// then all moved elements
			Elrevia.Together.OpenAPI3.Model.Enums.IIdEnumerator movedIds = delta.getMovedElements();
            Elrevia.Together.InternalAPI.Util.Hashset movedDiagramElements = new Elrevia.Together.InternalAPI.Util.Hashset();
			while(movedIds.MoveNext()) {
				diagramElement = diagram.getDiagramElement(movedIds.CurrentId);
				movedDiagramElements.Add(diagramElement);
				// Moved elements are removed here and re-added only after all moves are removed,
				// so each lands under its new parent.
				deleteElement(movedIds.CurrentId, elementsToUpdate);
			}
            if (movedDiagramElements.Count > 0){
                foreach (IDiagramElement de in diagram.DiagramElements) {
                    if (de is IDiagramLink){
                        IDiagramLink link = de as IDiagramLink;
                        // A link touching a moved element is rebuilt; for an ordinary link
                        // addElement only queues it, so it is recreated in updateLinks once its
                        // endpoints are back on the diagram.
                        if (movedDiagramElements.Contains(link.Source) || movedDiagramElements.Contains(link.Destination)){
                            deleteElement(link.Id, elementsToUpdate);
                            elementsToUpdate.Add(link);
                            addElement(link.Id);
                        }
                    }
                }
            }
            
            // A fresh enumerator over the same moved ids, used for the second pass that re-adds
            // them.
            Elrevia.Together.OpenAPI3.Model.Enums.IIdEnumerator readdedIds = delta.getMovedElements();
			while(readdedIds.MoveNext()) {
				IDiagramElement die = addElement(readdedIds.CurrentId);					
				if(die != null) {
					elementsToUpdate.Add(die.Parent);
				}
			}

			// now all modified elements
            Elrevia.Together.OpenAPI3.Model.Enums.IIdEnumerator changedIds = delta.getChangedElements();
            // Elements refreshed by modifyElement itself, kept out of the final refresh so they
            // are not updated twice.
            Elrevia.Together.InternalAPI.Util.Hashset modifiedDiagramElements = new Elrevia.Together.InternalAPI.Util.Hashset();
			while(changedIds.MoveNext()) {
				diagramElement = modifyElement(changedIds.CurrentId, elementsToUpdate);
				if(diagramElement != null) {
                    modifiedDiagramElements.Add(diagramElement);
					elementsToUpdate.Add(diagramElement.Parent);
				}							
			}
			
			// Links are resolved before the refresh so that endpoints of created or updated links
			// are refreshed in the same pass.
			updateLinks(elementsToUpdate);
            foreach (IDiagramElement de in elementsToUpdate){
                // Skips nulls, elements already modified, the root node and elements that were
                // deleted during this update.
                if (de != null && !modifiedDiagramElements.Contains(de) && de != diagram.RootDiagramNode && diagram.getDiagramElement(de.Id) != null)
                {
                    // skip "changed" shapes as they are already changed
                    de.EventsLocked = true;
                    // need to update even elements that are not changed as they may contain changed elements within them
                    de.updateView();
                    // The view is rebuilt while EventsLocked is set, and changed is called once
                    // after the lock is released.
                    de.EventsLocked = false;
                    // refresh the shape
                    de.changed();                
                }
            }       
		}

		///	 Summary
		///		Delete the diagram element with the specifed reference element.
		private void deleteElement(int id, Elrevia.Together.InternalAPI.Util.Hashset elementsToUpdate) {
			// Relies on the delta created by update or updateViewmap.
			Diagram diagram = this.UpdateDelta.Diagram;
			IDiagramElement parentDiagramElement = null;
			try {
				IDiagramElement diagramElement = diagram.getDiagramElement(id);
				// The root node is never deleted; unknown ids are ignored, yet a null parent is
				// still added below and filtered out later.
				if(diagramElement != null  &&  diagramElement != diagram.RootDiagramNode) {
                    // Removing a link changes how its endpoints are drawn, so both are refreshed.
                    if (diagramElement is IDiagramLink) {
                        elementsToUpdate.Add(((IDiagramLink)diagramElement).Source);
                        elementsToUpdate.Add(((IDiagramLink)diagramElement).Destination);
                    }
					// If a parent's viewmap must be rebuilt when this child goes, the topmost such
					// ancestor is deleted and re-added instead. Example: child C in P in G, where
					// P needs a rebuild on C's removal but G does not on P's: P is rebuilt and G
					// is refreshed.
					IDiagramElement parentToRebuild = findParentToRebuild(diagramElement);
					if(parentToRebuild == null) {
						parentDiagramElement = diagramElement.Parent;
						UpdaterAccess.Instance.getUpdater(parentDiagramElement).removeElement(diagramElement);
					}
					else {
						parentDiagramElement = parentToRebuild.Parent;
						// This recursive call finds no ancestor to rebuild for parentToRebuild,
						// since it is already the topmost, so it is removed directly.
						deleteElement(parentToRebuild.Id, elementsToUpdate);
						addElement(parentToRebuild.Id);
					}
				}	
                elementsToUpdate.Add(parentDiagramElement);	
			}
			catch(Exception exc) {					
				// The exception is traced and not rethrown, so one failing id does not stop the
				// rest of the delta.
				Elrevia.Together.InternalAPI.Diagnostics.DebugMonitor.TraceException(this, exc);
			}	
		}
		
		///	 Summary
		///		Search for parents that need to be rebuild/
		private Elrevia.Together.Diagram.Basics.Diagram.IDiagramElement findParentToRebuild(IDiagramElement child) {		
			IDiagramElement diagramElement = null;
			IViewmap viewmap = getViewmap(child.Parent.ElementReference);
			// Climbs while each parent's viewmap asks to be rebuilt, returning the highest parent
			// in that chain, or null if the direct parent needs no rebuild.
			if(viewmap != null  &&  viewmap.doesParentHaveToBeRebuiltOnChildRemove(child.Parent, child))	 {
				diagramElement = findParentToRebuild(child.Parent);
				if(diagramElement == null) {
					diagramElement = child.Parent; 
				}
			}
			return diagramElement;
		}

		///	 Summary
		///		Add the diagram element with the specifed reference element.
		private IDiagramElement addElement(int id) {
			Diagram diagram = this.UpdateDelta.Diagram;
			IDiagramElement diagramElement = null;
			try {
				Element element = ModelAccess.getInstance().findElement(id);
				// Only plain references become diagram elements; reference collections and other
				// model elements yield null.
				if((element is Reference) == false  ||  element is ReferenceCollection) {
					return null;
				}
                Reference reference = element as Reference;
				if(reference.isDeleted()) {
					return null;
				}
				bool isPropertyReference = reference.IsPropertyReference;
				// A property reference whose parent is not on the diagram, or any reference
				// carrying "$autohidden", is not shown.
				if((isPropertyReference   &&  diagram.getDiagramElement((reference.getParentReference()).getUniqueName().getID()) == null)
						||  reference.getObjectPropertyValue("$autohidden") != null)
				{
					return null;
				}
				// An id already on the diagram is not added twice, so callers must delete first to
				// rebuild an element.
				if (diagram.getDiagramElement((reference).getUniqueName().getID()) != null) {
					return null;
				}
				// Ordinary links are only queued and yield null; updateLinks creates them once
				// their endpoints can be found.
				if(LinkHelper.IsLink(reference) && (isPropertyReference == false)) {
					LinksToUpdate.Add(reference);
					return null;					
				}

				diagramElement = ElementUpdater.addNewElement(reference);
			}
			catch(Exception exc) {					
				Elrevia.Together.InternalAPI.Diagnostics.DebugMonitor.TraceException(this, exc);
			}

			// Null is also returned when an exception was traced.
			return diagramElement;
		}
		
		///	 Summary
		///		Process the modifications of the diagram element with the specifed reference element.
		private IDiagramElement modifyElement(int id, Elrevia.Together.InternalAPI.Util.Hashset elementsToUpdate) {
			Diagram diagram = this.UpdateDelta.Diagram;
			IDiagramElement diagramElement = null;
			try {
				Element element = ModelAccess.getInstance().findElement(id);
				diagramElement = diagram.getDiagramElement(id);

				// The model element is gone, so its diagram element is removed; the type check
				// below then returns null.
				if((element == null) && (diagramElement != null))
				{
					deleteElement(id, elementsToUpdate);
				}

                
				if((element is Reference) == false  ||  element is ReferenceCollection) {
					return null;
				}
				// Elements that DEUtil reports as not on the diagram are ignored.
				if(diagramElement != null && !Elrevia.Together.Diagram.Basics.Diagram.Util.DEUtil.IsElementOnDiagram(diagramElement)) {
					return null;
				}
                
				if(element.getObjectPropertyValue("$autohidden") == null) {
					if(diagramElement == null) {
						// An element that is shown again is added, but null is returned so the
						// caller does not treat it as modified.
						addElement(id);
						return null;
					}
				}
				else {
					// Setting "$autohidden" removes the element from the diagram.
					if(diagramElement != null) {
						deleteElement(id, elementsToUpdate);
					}
					return null;
				}
			
				// Changed links are handled together with the other queued links in updateLinks.
				if(diagramElement is Elrevia.Together.Diagram.Basics.Diagram.IDiagramLink) {
					LinksToUpdate.Add(element);
					return null;
				}				
			
				if(diagramElement.Parent != null)					
				{
					diagramElement.Parent.willChange();
				}
				
				IViewmap viewmap = getViewmap((Reference)element);
				// When the viewmap demands a rebuild, the element is deleted and re-added, and its
				// selection state is read before and restored after, because the new element
				// replaces the old one.
				if(viewmap.doesElementHaveToBeRebuiltOnModify(diagramElement)) {
					bool isSelected = diagram.DiagramSelection.isSelected(id);
					deleteElement(id, elementsToUpdate);
					diagramElement = addElement(id);
					if(isSelected) {
						diagram.DiagramSelection.addSelection(id);
					}
				}
				else {
                    // Otherwise only this element's view is updated, without recursing into
                    // children.
                    UpdaterAccess.Instance.getUpdater(diagramElement).updateViewmap(diagramElement, false, false);				
				}
			}
			catch(Exception exc) {					
				Elrevia.Together.InternalAPI.Diagnostics.DebugMonitor.TraceException(this, exc);
			}
			return diagramElement;
		}
		
		///	 Summary
		///		Update the links of in the collection.
		private void updateLinks(Elrevia.Together.InternalAPI.Util.Hashset elementsToUpdate) {			
			if(LinksToUpdate.Count == 0) {
				return;
			}

			Diagram diagram = UpdateDelta.Diagram;

			int roundCount = 0;
			// Up to 49 passes, so links whose endpoints are themselves queued links can be created
			// in later passes; anything still queued afterwards is dropped at the end.
			while(LinksToUpdate.Count > 0   &&   ++roundCount < 50) {
				// Keys are copied because entries are removed from LinksToUpdate while iterating.
				IList list = new ArrayList(LinksToUpdate.Keys);
				foreach(object obj in list) {
					try {
						Reference reference = obj as Reference;
						IDiagramElement diagramElement = diagram.getDiagramElement(reference.getUniqueName().getID());
						if(diagramElement == null) {
							diagramElement = addNewElement(reference);			
							if(diagramElement != null) {
								LinksToUpdate.Remove(reference);
							}
							else {
								Element sourceElement = ((Elrevia.Together.OpenAPI3.Model.Elements.Link)reference).Source;
								Element destinationElement = ((Elrevia.Together.OpenAPI3.Model.Elements.Link)reference).Destination;
								// && binds tighter than ||: the link is dropped if either endpoint
								// is neither on the diagram nor queued to appear; otherwise it is
								// retried next pass.
								if(findElement(sourceElement, diagram) == null   && LinksToUpdate.Contains(sourceElement) == false
										||  findElement(destinationElement, diagram) == null  &&  LinksToUpdate.Contains(destinationElement) == false)
								{
									LinksToUpdate.Remove(reference);
								}
							}
						}
						else {
							// Existing links are reconciled by LinkUpdater and leave the queue
							// whatever the outcome.
							LinkUpdater.Instance.updateElement(diagramElement);
							LinksToUpdate.Remove(reference);
						}
						
						if((diagramElement != null) && (diagramElement is IDiagramLink)) {
							elementsToUpdate.Add(((IDiagramLink)diagramElement).Source);
							elementsToUpdate.Add(((IDiagramLink)diagramElement).Destination);
						}
					}
					catch(Exception exc) {					
						Elrevia.Together.InternalAPI.Diagnostics.DebugMonitor.TraceException(this, exc);
					}					
				}
			}

			// Links that could not be created within the rounds are discarded.
			LinksToUpdate.Clear();
		}
		
		///	 Summary
		///		The singleton instance.
		private static DiagramUpdater myInstance = null;		
		///	 Summary
        ///		Remember all links that could not be created.
		private Elrevia.Together.InternalAPI.Util.LinkedHashtable myLinksToUpdate = new Elrevia.Together.InternalAPI.Util.LinkedHashtable();
		
		///	 Summary
		///		Remember all diagram changes and deletions.
		private DiagramUpdateDelta myDelta;
	}
}
