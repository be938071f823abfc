/*
 * Keeps diagram elements in step with model references during a diagram update. Static
 * addNewElement creates an element for a reference through its viewmap and places it under the
 * parent the viewmap resolves. It then registers the element, records it in the update delta and
 * fills in its satellites, children and view. updateSubelements walks a reference enumeration: it
 * adds missing elements, refreshes existing ones through the updater UpdaterAccess returns for
 * them, and defers removals until the walk ends. It queues links in DiagramUpdater's LinksToUpdate
 * instead of building them. removeElement tears down sub-elements before unregistering the element
 * itself.
 */
using System;

using System.Collections;




using Elrevia.Together.InternalAPI.Diagnostics;


using Elrevia.Together.InternalAPI.Diagram;



using Elrevia.Together.Diagram.Basics.Diagram;

using Elrevia.Together.Diagram.Basics.Util;


using Elrevia.Together.DrawingSurface;

using Elrevia.Together.OpenAPI3.Model.Elements;

using Elrevia.Together.OpenAPI3.Model.Enums;

using Elrevia.Together.OpenAPI3.Model.Utils;


using Elrevia.Together.OpenAPI3.IDECore.Progress;



namespace Elrevia.Together.Diagram.Core.Update {
	abstract class ElementUpdater {



		/// <summary>
		/// Each subclass decides how an existing element is refreshed; NodeUpdater, for example,
		/// reconciles satellites and children.
		/// </summary>
		internal abstract void updateElement(IDiagramElement diagel);



		/// <summary>
		/// Returns null when no viewmap, container or parent element is found, when the order id is
		/// "Nothing", or when any step throws, since exceptions are traced and swallowed.
		/// </summary>
		public static IDiagramElement addNewElement(Reference reference) {

			Diagram dg = DiagramUpdater.Instance.UpdateDelta.Diagram;

			IDiagramElement newEl = null;

			try{

				IViewmap vm = getViewmap(reference);

				IViewmap parentViewmap = null;

				if (vm != null) {

					Reference dgGroup = vm.resolveContainer(reference, dg);

					IDiagramElement parentDiagel = null;

					if (dgGroup != null) {

						// The diagram's own reference maps to the root node. Any other container
						// is looked up by the ID of its unique name.
						parentDiagel = dgGroup == dg.DiagramReference ? dg.RootDiagramNode : dg.getDiagramElement(dgGroup.getUniqueName().getID());

						if (parentDiagel != null) {

							// "Nothing" means no element is created. The root always gets "Top",
							// while other parents ask their viewmap, so a parent without a viewmap
							// also yields no element.
							String orderID = "Nothing";

							if (parentDiagel == dg.RootDiagramNode)

								orderID = "Top";

							else {

								parentViewmap = getViewmap(dgGroup);

								if (parentViewmap != null) {

									orderID = parentViewmap.getChildShapeView(parentDiagel, reference);

								}

							}

							if (orderID != "Nothing")

								newEl = vm.createDiagramElement(reference, parentDiagel, orderID);

						}

					}

				}



				if (newEl != null) {

					// The new element and its parent are locked while the element is wired in. The
					// finally block unlocks the element, restores the parent's previous lock state
					// and signals changed on both.
					bool wasParentEventsLocked = newEl.Parent.EventsLocked;

					newEl.Parent.EventsLocked = true;

					newEl.EventsLocked = true;

					try {

					// The container step is taken by the parent's updater, so subclasses can
					// override how children are attached.
					UpdaterAccess.Instance.getUpdater(newEl.Parent).addToContainerAndRegister(newEl, dg, parentViewmap);

					DiagramUpdater.Instance.UpdateDelta.putAdded(newEl);

					ElementUpdater updater = UpdaterAccess.Instance.getUpdater(newEl);

					updater.updateSatellites(newEl, false);

					updater.updateChildren(newEl, false);

					// With initial set, decorators come from the registry rather than from the
					// element, and bounds are not reloaded because registration already loaded
					// them.
					updater.updateViewmap(newEl, false, true);



					// Only links already in the diagram reference that involve this participant
					// are queued; a total update skips this.
					if (!DiagramUpdater.Instance.UpdateDelta.IsTotalUpdate) { // many other must be redrawn as a result of that

						IIdEnumerator linkRefsEnum = dg.DiagramReference.getLinkReferencesByParticipant(reference.getUniqueName().getID());

						while (linkRefsEnum.MoveNext()) {

							Reference link = ModelAccess.getInstance().findElement(linkRefsEnum.CurrentId) as Reference;

							if (link != null)

								DiagramUpdater.Instance.LinksToUpdate.Add(link);

						}

					}

					} finally {

					newEl.EventsLocked = false;

					newEl.changed();

					newEl.Parent.EventsLocked = wasParentEventsLocked;

					newEl.Parent.changed();

					}

				}

			}

			catch (Exception ex) {

				DebugMonitor.TraceException("ElementUpdater", ex);

			}



			return newEl;

		}



		/// <summary>
		/// Deselects the element, then removes the elements of its property references, its child
		/// references and anything left in its container before the element itself. The finally
		/// block unregisters the element and records the deletion even if a nested removal throws.
		/// </summary>
		internal void removeElement(IDiagramElement diagel) {

			Diagram dg = diagel.Diagram as Diagram;

			try {

				if (diagel.Selected)

					diagel.Selected = false;



				diagel.willChange();

				diagel.EventsLocked = true;

				// For an uninitialized reference only the element itself is removed.
				if (diagel.ElementReference.IsInitialized) {

					ReferenceEnumeration enumer = diagel.ElementReference.propertyReferences();

					while (enumer.hasMoreElements()) {

						Reference subelRef = enumer.next();

						removeSubElement(subelRef);

					}

					ReferenceEnumeration childRefs = diagel.ElementReference.references();

					while (childRefs.hasMoreElements()) {

						Reference childRef = childRefs.next();

						removeSubElement(childRef);

					}



					if (diagel.ElementContainer != null) {

						foreach (IDiagramElement childDiagel in diagel.ElementContainer.getDiagramElements()) {

							UpdaterAccess.Instance.getUpdater(diagel).removeElement(childDiagel);

						}

					}

				}

			} finally {

				removeFromContainerAndUnregister(diagel, dg);

				DiagramUpdater.Instance.UpdateDelta.putDeleted(diagel);

			}

		}



		/// <summary>
		/// References without a diagram element are ignored, and removal goes through the updater
		/// of the element's parent.
		/// </summary>
		private void removeSubElement(Reference childRef) {

			int childID = childRef.getUniqueName().getID();

			IDiagramElement childDiagel = DiagramUpdater.Instance.UpdateDelta.Diagram.getDiagramElement(childID);

			if (childDiagel != null) {

				UpdaterAccess.Instance.getUpdater(childDiagel.Parent).removeElement(childDiagel);

			}

		}



		/// <summary>
		/// Children come from references(), while satellites come from propertyReferences().
		/// </summary>
		internal void updateChildren(IDiagramElement diagel, bool updateProgressIndicator) {

			updateSubelements(diagel, diagel.ElementReference.references(), updateProgressIndicator);

		}



		internal void updateSatellites(IDiagramElement diagel, bool updateProgressIndicator) {

			updateSubelements(diagel, diagel.ElementReference.propertyReferences(), updateProgressIndicator);

		}



		protected void updateSubelements(IDiagramElement diagel, ReferenceEnumeration refEnum, bool updateProgressIndicator) {

			// A null or empty enumeration returns early, so the progress step never divides by a
			// zero count.
			if (refEnum == null || !refEnum.hasMoreElements())

				return;



			Diagram dgram = diagel.Diagram as Diagram;



			IIdeProgress progressIndicator = null; 

			double percentageUnit = 0;

			double progressValue = dgram.StartProgressValue;

			if (updateProgressIndicator) {

				progressIndicator = PIHelper.Instance.ProgressIndicator;

				// Spreads the diagram's progress range evenly over the references: with start 20,
				// end 80 and 30 references, each processed reference adds 2. Skipped references
				// and queued links add nothing.
				percentageUnit = (double)(dgram.EndProgressValue - dgram.StartProgressValue) / (double)refEnum.getCount();

			}



			ArrayList elementsToRemove = new ArrayList();



			while (refEnum.hasMoreElements()) {

				Reference subel = refEnum.next();

				// References with no entity, deleted references and those marked $autohidden are
				// skipped.
				if (subel.getEntity() != null && !subel.isDeleted() && subel.getObjectPropertyValue("$autohidden") == null) {

					if (LinkHelper.IsLink(subel) && !subel.IsPropertyReference) {

// this is a scoping link

						DiagramUpdater.Instance.LinksToUpdate.Add(subel);

						continue;

					}

					int subelementID = subel.getUniqueName().getID();

					IDiagramElement subDiagel = dgram.getDiagramElement(subelementID);

					// Elements whose entity is deleted are collected and removed only after the
					// walk finishes.
					if (subel.getEntity().isDeleted()) {

						if (subDiagel != null) {

// Suppose that a realization relation was deleted by its source				

							elementsToRemove.Add(subDiagel);

						}

					} else {

						// A failure on one reference is traced and the walk continues, and
						// progress advances in finally either way.
						try {

							if (subDiagel == null) {

								subDiagel = addNewElement(subel);

							} else {

								ElementUpdater updater = UpdaterAccess.Instance.getUpdater(subDiagel);

								updater.updateElement(subDiagel);

								updater.updateViewmap(subDiagel, false, false);

							}

						} catch (Exception ex) {

							DebugMonitor.TraceException(this, ex);

						} finally {

							progressValue += percentageUnit;

							if (progressIndicator != null)

								progressIndicator.SetProgress(Convert.ToInt32(progressValue), null);

						}

					}

				}

			}

			foreach (IDiagramElement diag in (ICollection)elementsToRemove)

				removeElement(diag);

		}



		/// <summary>
		/// Registers only if the container accepted the element. The mask is HIDDEN for hidden
		/// elements. Under a container flagged HIDDEN_POSITION, it is ADDED_LAYOUT_REQUIRED when no
		/// bounds loaded or layout is forced, otherwise ADDED. In all other cases it stays 0. If
		/// choosing the mask fails, the failure is traced and registration still uses the mask
		/// found so far.
		/// </summary>
		protected bool addToContainerAndRegister(IDiagramElement diagel, Diagram diagram, IViewmap parentViewmap) {

			bool result = addElementToContainer(diagel, diagram, parentViewmap);

			if (result) {

				bool hasBounds = loadBounds(diagel);



				int reasonMask = 0;

				try {

					ILayoutableDiagramElementContainer container = diagel.Parent.ElementContainer.getDiagramElementContainer(diagel);

					if (diagel.Hidden)

						reasonMask = ExtendedEventCategory.HIDDEN;

					else if (container != null && container.ShapeContainer[LCFlags.HIDDEN_POSITION]) {

						if (!hasBounds || container.ShapeContainer[LCFlags.FORCED_LAYOUT])

							reasonMask = ExtendedEventCategory.ADDED_LAYOUT_REQUIRED;

						else

							reasonMask = ExtendedEventCategory.ADDED;

					}

				} catch (Exception ex) {

					DebugMonitor.TraceException(this, ex);

				}



				diagram.registerDiagramElement(diagel, reasonMask);

			}

			return result;

		}



		protected virtual bool addElementToContainer(IDiagramElement diagel, Diagram diagram, IViewmap parentViewmap) {

			return parentViewmap.addChildElement(diagel.Parent, diagel);

		}



		/// <summary>
		/// Unregisters only if the element was actually taken out of its container.
		/// </summary>
		protected virtual bool removeFromContainerAndUnregister(IDiagramElement diagel, Diagram diagram) {

			bool result = removeElementFromContainer(diagel, diagram);

			if (result)

				diagram.unregisterDiagramElement(diagel);

			return result;

		}



		/// <summary>
		/// Returns false when the parent's reference has no viewmap. The element and its parent are
		/// told they will change before the removal is attempted.
		/// </summary>
		protected virtual bool removeElementFromContainer(IDiagramElement diagel, Diagram diagram) {

			IViewmap viewmap = getViewmap(diagel.Parent.ElementReference);

			diagel.willChange();

			diagel.Parent.willChange();

			return viewmap != null && viewmap.removeChildElement(diagel.Parent, diagel);

		}



		protected virtual bool loadBounds(IDiagramElement diagel) {

			return DesignPropUtil.Load(diagel);

		}



		/// <summary>
		/// Locks events while the view and decorators update, then unlocks them only around
		/// processVisibility. It restores the caller's lock state before signalling changed and
		/// recording the element as changed in the update delta. With recursive set, contained
		/// elements are updated the same way.
		/// </summary>
		protected internal virtual void updateViewmap(IDiagramElement diagel, bool recursive, bool initial) {

			diagel.willChange();

			bool froze = diagel.EventsLocked;

			diagel.EventsLocked = true;



			if (!initial) {

				loadBounds(diagel);

			}



			diagel.updateView();



			ICollection decs = (initial)

				? Registry.getDecorators(diagel)

				: diagel.getDecorators();



			updateDecorators(diagel, decs);



			diagel.EventsLocked = false;

			processVisibility(diagel);

			diagel.EventsLocked = true;



			if (recursive && diagel.ElementContainer != null) {

				ICollection col = diagel.ElementContainer.getDiagramElements();

				foreach (IDiagramElement el in col)

					updateViewmap(el, true, initial);

			}

			diagel.EventsLocked = froze;

			diagel.changed();



			DiagramUpdater.Instance.UpdateDelta.putChanged(diagel);

		}



		/// <summary>
		/// The drawing manager is cast to DiagramManager, so any other manager type throws
		/// InvalidCastException here.
		/// </summary>
		public static DiagramRegistry Registry {

			get {

				return ((DiagramManager)DiagramDrawingManagerAccess.Manager).Registry;

			}

		}



		protected static IViewmap getViewmap(Reference reference) {

			return Registry.getViewmap(reference);

		}



		/// <summary>
		/// Returns null for a null participant, otherwise the element found by its unique name ID.
		/// </summary>
		protected static IDiagramElement findElement(Element participant, IDiagramDrawing diagram) {

			if (participant == null)

				return null;

			return diagram.getDiagramElement(participant.getUniqueName().getID());

		}

		/// <summary>
		/// Each decorator decides for itself: UPDATE enables it, REMOVE disables it, and any other
		/// result leaves it unchanged. A null collection does nothing.
		/// </summary>
		public void updateDecorators(IDiagramElement diagel, ICollection decs) {

			if (decs == null) {

				return;

			}

			foreach (IDiagramElementDecorator decorator in decs) {

				DecoratorApplicability appl;

				appl = decorator.isApplicable(diagel);

				if (DecoratorApplicability.UPDATE == appl) {

					diagel.enableDecorator(decorator, true);

				} else if (DecoratorApplicability.REMOVE == appl) {

					diagel.enableDecorator(decorator, false);

				}

			}

		}



		protected void processVisibility(IDiagramElement diagel) {

			// Hidden state comes from the reference's design properties; the diagram marks the
			// element first and then recomputes its visibility.
			bool isHidden = DesignPropUtil.IsReferenceHidden(diagel.ElementReference);

			((Diagram)diagel.Diagram).markElementAsHidden(diagel, isHidden);

			((Diagram)diagel.Diagram).updateVisibility(diagel);

		}

	}

}
