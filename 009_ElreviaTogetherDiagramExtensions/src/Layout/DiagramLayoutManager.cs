/*
 * Connects a diagram drawing to a LayoutConverter and turns diagram edit events into layout calls
 * on it. Public entry points forward to protected virtual ...Int methods that subclasses can
 * override. The whole-layout, event, partial-layout and rectilinear entry points share one
 * Layouting flag, so a call that arrives while another is running is dropped rather than queued,
 * and their exceptions are traced instead of thrown. For elementsChanged, each event item is
 * matched against an ordered table of category rules. The matched elements are then ordered by
 * rule priority and so that parents come before children, and each element is passed alone to the
 * handler its rule names.
 */
using com.tormera.modules.nlayout;

using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Util;
using Elrevia.Together.DiagramExtensions.Layout.stub;
using Elrevia.Together.DrawingSurface.Util;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.OpenAPI3.Model.Elements;

using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using com.tormera;
using Elrevia.Together.Diagram.Basics.Util;

namespace Elrevia.Together.DiagramExtensions.Layout
{
	/// <summary>
	/// Holds the diagram, one converter built for it, the lazily built rule table and the
	/// reentrancy flag; all layout work goes through myLayoutConverter.
	/// </summary>
	public class DiagramLayoutManager : IDiagramLayout
	{
		public DiagramLayoutManager(IDiagramDrawing diagram)
		{
			myDiagram = diagram;

			// Each new manager assigns a fresh LServiceManagerWW to the static
			// LayoutAccess.ServiceManager, so the last manager constructed determines the service
			// manager.
			LayoutAccess.ServiceManager = new LServiceManagerWW();
			// The converter is keyed by the unique name's uin of the diagram's referenced element
			// and receives the shared inheritance class list from the static constructor.
			myLayoutConverter = new LayoutConverter(((Element)myDiagram.DiagramReference).getUniqueName().getUin(), myDiagram.DiagramMetaclass, ourInheritanceRegistrationClasses);

			// These are virtual calls made from the constructor, so a derived override runs before
			// the derived constructor body and cannot depend on fields set there.
			myLayoutConverter.setElementsIgnoredToLayout(getIgnoredElementsTo());
			myLayoutConverter.setElementsIgnoredFromLayout(getIgnoredElementsFrom());
		}

		public void doLayout(bool forPrinting)
		{
			// A call made while a guarded operation is already running, for example from a handler
			// during doLayout, returns at once and does nothing.
			if (Layouting)
				return;
			Layouting = true;
			try
			{
				doLayoutInt(forPrinting);
			}
			catch (Exception exc)
			{
				// The exception is only traced, so the caller cannot tell that the layout failed;
				// the finally block still clears the flag so later calls are not blocked.
				DebugMonitor.TraceException(this, exc);
			}
			finally
			{
				Layouting = false;
			}
		}

		public System.Drawing.Point predictAffixedChild(IDiagramNode node, System.Drawing.Point pt)
		{
			return myLayoutConverter.predictAffixedChild(node, pt);
		}

		public void layoutInnerSubstructure(IDiagramNode diagnode)
		{
			try
			{
				myLayoutConverter.layoutInnerSubstructure(diagnode);
			}
			catch (Exception exc)
			{
				DebugMonitor.TraceException(this, exc);
			}
		}

		public void elementsChanged(IDiagramEvent diagEvent)
		{
			if (Layouting)
				return;
			Layouting = true;
			try
			{
				elementsChangedInt(diagEvent);
			}
			catch (Exception exc)
			{
				DebugMonitor.TraceException(this, exc);
			}
			finally
			{
				Layouting = false;
			}
		}

		/// <summary>
		/// Updates the layout only for added, resized or moved elements, in one batch and without
		/// the rule table.
		/// </summary>
		public void elementsChangedNoFeedback(IDiagramEvent diagEvent)
		{
			if (Layouting)
				return;
			Layouting = true;
			try
			{
				elementsChangedNoFeedbackInt(diagEvent);
			}
			catch (Exception exc)
			{
				DebugMonitor.TraceException(this, exc);
			}
			finally
			{
				Layouting = false;
			}
		}

		/// <summary>
		/// Unlike the guarded entry points, this runs even while Layouting is set; calculateLinkInt
		/// returns null if the converter throws.
		/// </summary>
		public System.Drawing.Point[] calculateLink(IDiagramLink link, System.Drawing.Point actPoint, int segNo, int changeType, bool applyDefaultBody)
		{
			return calculateLinkInt(link, actPoint, segNo, changeType, applyDefaultBody);
		}

		public void doPartialLayout(ICollection diagramElements)
		{
			if (Layouting)
				return;
			Layouting = true;
			try
			{
				doPartialLayoutInt(diagramElements);
			}
			catch (Exception exc)
			{
				DebugMonitor.TraceException(this, exc);
			}
			finally
			{
				Layouting = false;
			}
		}

		public void setInheritanceLinksRectilinearRepresentation(bool linkRepresentation)
		{
			if (Layouting)
				return;
			Layouting = true;
			try
			{
				setInheritanceLinksRectilinearRepresentationInt(linkRepresentation);
			}
			catch (Exception exc)
			{
				DebugMonitor.TraceException(this, exc);
			}
			finally
			{
				Layouting = false;
			}
		}

		/// <summary>
		/// No guard and no catch here: converter exceptions reach the caller.
		/// </summary>
		public virtual void routeLinks(ICollection linksEnum)
		{
			myLayoutConverter.routeLinks(linksEnum);
		}

		/// <summary>
		/// The rules are tried in the order added, and the first match wins, so more specific rules
		/// that include MOVABLE_LINK_LABEL must stay ahead of the broad ones. Every rule category
		/// is distinct, which findHandler relies on to map a stored category back to its handler.
		/// </summary>
		private LinkedHashtable getEventRules()
		{
			if (myEventRules == null)
			{
				myEventRules = new LinkedHashtable();

				// An exact rule needs all of its bits in the item's category. For example,
				// MOVABLE_LINK_LABEL|EXT_HIDDEN matches a hidden movable link label, which is then
				// ignored.
				myEventRules.Add(new Rule(true, MOVABLE_LINK_LABEL | EXT_HIDDEN), new ProcessElements(doNothing));
				myEventRules.Add(new Rule(true, MOVABLE_LINK_LABEL | EXT_REMOVED), new ProcessElements(selectedGroupUpdatedInt));
				// A non-exact rule needs any one bit. An item with only EXT_REMOVED fails the two
				// exact rules above, since its masked value differs from their categories, and
				// lands here as a deletion.
				myEventRules.Add(new Rule(false, EXT_HIDDEN | EXT_REMOVED), new ProcessElements(selectedGroupDeletedInt));
				myEventRules.Add(new Rule(true, MOVABLE_LINK_LABEL | EXT_ADDED), new ProcessElements(selectedGroupUpdatedInt));
				myEventRules.Add(new Rule(true, MOVABLE_LINK_LABEL | EXT_SHOWN), new ProcessElements(selectedGroupUpdatedInt));
				myEventRules.Add(new Rule(false, EXT_SHOWN | EXT_ADDED), new ProcessElements(groupCreatedGivenPositions));
				myEventRules.Add(new Rule(true, MOVABLE_LINK_LABEL | EXT_ADDED_LR), new ProcessElements(selectedGroupReshapedIntSetDefaultPos));
				myEventRules.Add(new Rule(false, EXT_ADDED_LR), new ProcessElements(groupCreatedUnknownPositions));
				myEventRules.Add(new Rule(true, MOVABLE_LINK_LABEL | SIZE), new ProcessElements(selectedGroupUpdatedInt));
				myEventRules.Add(new Rule(true, MOVABLE_LINK_LABEL | LOCATION), new ProcessElements(selectedGroupUpdatedInt));
				// Plain SIZE comes after MOVABLE_LINK_LABEL|SIZE, so resized link labels are
				// updated while other resized shapes are reshaped without default positions.
				myEventRules.Add(new Rule(false, SIZE), new ProcessElements(selectedGroupReshapedIntDontSetDefaultPos));
				myEventRules.Add(new Rule(false, LOCATION), new ProcessElements(selectedGroupReshapedIntSetDefaultPos));
				myEventRules.Add(new Rule(false, INNER_LAYOUT), new ProcessElements(selectedGroupInnerLayoutInt));
			}
			return myEventRules;
		}

		/// <summary>
		/// Fills the six identifiers once for all instances; each constructor passes this same list
		/// to its converter.
		/// </summary>
		static DiagramLayoutManager()
		{
			ourInheritanceRegistrationClasses = new ArrayList();
			ourInheritanceRegistrationClasses.Add("rc:sc:GeneralizationLink");
			ourInheritanceRegistrationClasses.Add("rc:design:GeneralizationLink");
			ourInheritanceRegistrationClasses.Add("Generalization20");
			ourInheritanceRegistrationClasses.Add("rc:sc:ImplementationLink");
			ourInheritanceRegistrationClasses.Add("rc:design:ImplementationLink");
			ourInheritanceRegistrationClasses.Add("Implementation20");
		}

		/// <summary>
		/// Hook for subclasses; the default excludes nothing from the converter's "to" ignore list.
		/// </summary>
		protected virtual IList getIgnoredElementsTo()
		{
			return new ArrayList();
		}

		protected virtual IList getIgnoredElementsFrom()
		{
			return new ArrayList();
		}

		/// <summary>
		/// Gathers elements from items carrying any of EXT_ADDED_LR, SIZE or LOCATION and sends
		/// them to selectedGroupUpdated in one call; nothing is sent when none are found.
		/// </summary>
		protected virtual void elementsChangedNoFeedbackInt(IDiagramEventGroup diagEventGroup)
		{
			LinkedHashtable insertedElements = new LinkedHashtable();
			ExtractDiagramElements(diagEventGroup, EXT_ADDED_LR | SIZE | LOCATION, insertedElements, null, false);

			if (insertedElements.Count > 0)
				myLayoutConverter.selectedGroupUpdated(insertedElements.Keys);
		}

		/// <summary>
		/// Keeps the text after the last dot, so "A.B.Node" gives "Node", and a string without a
		/// dot comes back whole because LastIndexOf returns -1.
		/// </summary>
		private static string trim(string s)
		{
			return s.Substring(s.LastIndexOf(".")+1);
		}

		/// <summary>
		/// Builds a readable tag such as "Order"-Node from the first label and the trimmed type
		/// text, or only the type text when there are no labels.
		/// </summary>
		private static string printE(IDiagramElement el)
		{
			StringCollection labels = el.getLabelCollection();
			if (labels != null && labels.Count > 0)
			{
				System.Collections.Specialized.StringEnumerator iter = el.getLabelCollection().GetEnumerator();
				iter.MoveNext();
				return "\"" + iter.Current + "\"-" + trim(el.ToString());
			}
			return trim(el.ToString());
		}

		/// <summary>
		/// Turns a flag set into names joined by "|". Category 3 gives LOCATION and SIZE, and 8
		/// gives both ADD and ADD_REMOVE because ADD_REMOVE shares the ADD bit.
		/// </summary>
		private static string printCategory(int category)
		{
			Hashtable map = new Hashtable();
			map[LOCATION] = "LOCATION";
			map[SIZE] = "SIZE";
			map[STYLE] = "STYLE";
			map[ADD] = "ADD";
			map[REMOVE] = "REMOVE";
			map[ADD_REMOVE] = "ADD_REMOVE";
			map[LAYOUT_REQUEST] = "LAYOUT_REQUEST";
			map[VISIBLE] = "VISIBLE";
			map[INVISIBLE] = "INVISIBLE";
			map[VIEW] = "VIEW";
			map[LINK_P_CHANGED] = "LINK_P_CHANGED";
			map[REMOVED] = "REMOVED";
			map[INNER_LAYOUT] = "INNER_LAYOUT";
			map[EXT_ADDED] = "EXT_ADDED";
			map[EXT_REMOVED] = "EXT_REMOVED";
			map[EXT_ADDED_LR] = "EXT_ADDED_LR";
			map[EXT_SHOWN] = "EXT_SHOWN";
			map[EXT_HIDDEN] = "EXT_HIDDEN";
			map[MOVABLE_LINK_LABEL] = "MOVABLE_LINK_LABEL";
			string sb = "";
			// Hashtable key order is unspecified, so the order of names in the result is not
			// fixed.
			foreach (int c in map.Keys)
			{
				if ((c & category) > 0)
				{
					if (sb.Length > 0)
						sb += "|";
					sb += map[c];
				}
			}
			return sb;
		}

		/// <summary>
		/// Lists elements that should be laid out before diagel: its container, a
		/// referenced-property parent and, for links, both ends.
		/// </summary>
		protected virtual IList getImmediateParents(IDiagramElement diagel)
		{
			ArrayList al = new ArrayList();
			// The container is skipped when its own parent is null, so a top-level diagram
			// container is not listed.
			if (diagel.Parent.Parent != null)
				al.Add(diagel.Parent);
			IDiagramElement de = DEUtil.GetParentOfReferencedPropertyElement(diagel);
			if (de != null)
				al.Add(de);
			if (diagel is IDiagramLink)
			{
				IDiagramLink link = diagel as IDiagramLink;
				if (link.Source != null)
					al.Add(link.Source);
				if (link.Destination != null)
					al.Add(link.Destination);
			}
			return al;
		}

		/// <summary>
		/// Reorders the events so that any parent that is also an event precedes its children,
		/// otherwise keeping the incoming order. It empties the passed table as it goes.
		/// </summary>
		protected LinkedHashtable sortEventsAsInherit(LinkedHashtable events)
		{
			LinkedHashtable sortedEvents = new LinkedHashtable();
			// Each pass takes the first remaining element; the recursion removes it and any
			// pending parents, so the loop ends when the table is empty.
			while (events.Count > 0)
				sortEventsAsInheritInternal(events.ObjectAt(0) as IDiagramElement, sortedEvents, events);
			return sortedEvents;
		}

		/// <summary>
		/// Depth-first: pending parents are emitted first. A parent already emitted is no longer in
		/// allEvents, so shared parents are added only once.
		/// </summary>
		private void sortEventsAsInheritInternal(IDiagramElement curDiagel, LinkedHashtable sortedEvents, LinkedHashtable allEvents)
		{
			foreach (IDiagramElement p in getImmediateParents(curDiagel))
			{
				if (allEvents.ContainsKey(p))
					sortEventsAsInheritInternal(p, sortedEvents, allEvents);
			}

			sortedEvents.Add(curDiagel, allEvents[curDiagel]);
			allEvents.Remove(curDiagel);
		}

		/// <summary>
		/// Steps: classify each item by the first matching rule, sort by rule priority, move
		/// parents ahead, then run one handler per element while the converter sees which shapes
		/// are still pending.
		/// </summary>
		protected virtual void elementsChangedInt(IDiagramEvent diagEvent)
		{
			LinkedHashtable diagElementsCategoryMapping = new LinkedHashtable();//DiagramElement - Category
            foreach (IDiagramEventItem diagEventItem in diagEvent.getEventItemsCollection())
			{
				foreach (Rule r in getEventRules().Keys)
				{
					int t = diagEventItem.Category & ((Rule)r).Category;
					// Exact rules require t to equal the rule category, and the others require any
					// overlap; items matching no rule are left out entirely.
					if ((((Rule)r).ExactMatch && t == r.Category) || (!((Rule)r).ExactMatch && t > 0))
					{
						// The rule's category, not the item's, is stored. If an element has
						// several items, the last matching one sets its category.
						diagElementsCategoryMapping[diagEventItem.DiagramElement] = (int)r.Category;
						break;
					}
				}
			}

			// Orders the elements by the earliest rule their stored categories overlap, so
			// deletions and link-label cases are handled before additions and moves.
			diagElementsCategoryMapping.Sort(new CategoryComparer(getEventRules().Keys, diagElementsCategoryMapping));
			diagElementsCategoryMapping = sortEventsAsInherit(diagElementsCategoryMapping);

			ArrayList createdElements = new ArrayList();
			// A copy of the pending elements shared with the converter; each one is removed just
			// before its handler runs, so the converter only sees the ones still to come.
			Hashtable soonLayoutedShapes = new Hashtable(diagElementsCategoryMapping);
			myLayoutConverter.setSoonLayoutedShapes(soonLayoutedShapes);
			foreach (IDiagramElement diagel in diagElementsCategoryMapping.Keys)
			{
				int category = (int)diagElementsCategoryMapping[diagel];
				createdElements.Add(diagel);
				soonLayoutedShapes.Remove(diagel);

				ProcessElements handler = findHandler(category);
				try
				{
					// Each handler gets a one-element list; any exception is swallowed so the
					// remaining elements are still processed.
					handler(createdElements);
				}
				catch (Exception)
				{
				}
				createdElements.Clear();
			}

			soonLayoutedShapes.Clear();
		}

		/// <summary>
		/// Looks up the handler by category value; it returns null only for a category no rule has.
		/// </summary>
		private ProcessElements findHandler(int category)
		{
			foreach (Rule r in getEventRules().Keys)
			{
				if (r.Category == category)
					return getEventRules()[r] as ProcessElements;
			}
			return null;
		}

		/// <summary>
		/// Appends the elements of items matching category, skipping those in toIgnore; when clear
		/// is false, the existing entries are kept.
		/// </summary>
		protected void ExtractDiagramElements(IDiagramEventGroup diagEventGroup, int category, LinkedHashtable elements, LinkedHashtable toIgnore, bool clear)
		{
			if (clear)
				elements.Clear();
			IDiagramEventItem[] diagEventItemsArr = diagEventGroup.getEventItems(category, true);
			if (diagEventItemsArr == null) return;

			for (int i = 0; i < diagEventItemsArr.Length; i++)
			{
				IDiagramEventItem item = diagEventItemsArr[i];
				if ((toIgnore == null) || (!toIgnore.Contains(item.DiagramElement)))
					elements.Add(item.DiagramElement);
			}
		}

		/// <summary>
		/// Returns null when the converter throws, after tracing the exception.
		/// </summary>
		protected virtual System.Drawing.Point[] calculateLinkInt(IDiagramLink link, System.Drawing.Point actPoint, int segNo, int changeType, bool applyDefaultBody)
		{
			try
			{
				return myLayoutConverter.calculateLink(link, actPoint, segNo, changeType, applyDefaultBody);
			}
			catch (Exception exc)
			{
				DebugMonitor.TraceException(this, exc);
				return null;
			}
		}

		private void doNothing(ICollection createdElements)
		{
		}

		/// <summary>
		/// Shown or added elements keep their coordinates, and no overlap avoidance is applied.
		/// </summary>
		private void groupCreatedGivenPositions(ICollection createdElements)
		{
			groupCreatedInt(createdElements, false, true);
		}

		/// <summary>
		/// Added elements have no usable coordinates, so the converter is asked to place them while
		/// avoiding node overlap.
		/// </summary>
		private void groupCreatedUnknownPositions(ICollection createdElements)
		{
			groupCreatedInt(createdElements, true, false);
		}

		protected virtual void groupCreatedInt(ICollection createdElements, bool avoidNodeOverlapping, bool validCoordinates)
		{
			myLayoutConverter.selectedGroupCreated(createdElements, avoidNodeOverlapping, validCoordinates);
		}

		protected virtual void selectedGroupInnerLayoutInt(ICollection reshapedElements)
		{
			myLayoutConverter.selectedGroupInnerLayout(reshapedElements);
		}

		/// <summary>
		/// Two converter calls in order: reshape with default position prescriptions, then update.
		/// </summary>
		protected virtual void selectedGroupReshapedIntSetDefaultPos(ICollection reshapedElements)
		{
			selectedGroupReshapedInt(reshapedElements, true);
			selectedGroupUpdatedInt(reshapedElements);
		}

		protected virtual void selectedGroupReshapedIntDontSetDefaultPos(ICollection reshapedElements)
		{
			selectedGroupReshapedInt(reshapedElements, false);
		}

		protected virtual void selectedGroupReshapedInt(ICollection reshapedElements, bool setDefaultPositionPrescription)
		{
			myLayoutConverter.selectedGroupReshaped(reshapedElements, setDefaultPositionPrescription);
		}

		protected virtual void selectedLinksUpdatedInt(ICollection reshapedElements)
		{
			myLayoutConverter.selectedLinksUpdated(reshapedElements);
		}

		protected virtual void selectedGroupDeletedInt(ICollection deletedElements)
		{
			myLayoutConverter.selectedGroupDeleted(deletedElements);
		}

		protected virtual void selectedGroupUpdatedInt(ICollection updatedElements)
		{
			myLayoutConverter.selectedGroupUpdated(updatedElements);
		}

		protected virtual void doLayoutInt(bool forPrinting)
		{
			// Print options constrain the layout to the page only when printing; otherwise null is
			// passed.
			myLayoutConverter.doLayout(forPrinting ? new PrintOptionsImpl(myDiagram) : null);
		}

		protected virtual void doPartialLayoutInt(ICollection diagramElements)
		{
			myLayoutConverter.doPartialLayout(diagramElements);
		}

		protected virtual void setInheritanceLinksRectilinearRepresentationInt(bool linkRepresentation)
		{
			myLayoutConverter.setInheritanceLinksRectilinearRepresentation(linkRepresentation);
		}

		/// <summary>
		/// Matching condition pairing a category bit set with an exact or any-bit test; used as a
		/// key by reference identity.
		/// </summary>
		private class Rule 
		{
			public int Category;
			public bool ExactMatch;

			public Rule(bool exactMatch, int category)
			{
				Category = category;
				ExactMatch = exactMatch;
			}
		}

		/// <summary>
		/// Orders elements by rule priority: the first rule that exactly one of the two categories
		/// overlaps decides.
		/// </summary>
		private class CategoryComparer : IComparer 
		{
			public CategoryComparer(ICollection rules, LinkedHashtable categoryLookupTable) 
			{
				myRules = rules;
				myCategoryLookupTable = categoryLookupTable;			
			}

			/// <summary>
			/// Compares two objects and returns a value indicating whether one is less than, 
			/// equal to, or greater than the other. 
			/// </summary>
			/// <returns>
			/// Value	Condition
			/// -1		x is less than y.
			///  0		x equals y.
			///  1		x is greater than y.
			/// </returns>
			public int Compare(Object o1, Object o2) 
			{
				IDiagramElement el1 = o1 as IDiagramElement;
				IDiagramElement el2 = o2 as IDiagramElement;
				int cat1 = (int)myCategoryLookupTable[el1];
				int cat2 = (int)myCategoryLookupTable[el2];
			
				// For example, EXT_HIDDEN|EXT_REMOVED against SIZE: the first rule overlaps only
				// the former, so the deletion sorts first; when no rule separates the two, they
				// compare equal.
				foreach(Rule r2 in myRules)
				{
					if ((cat1 & r2.Category) > 0 && (cat2 & r2.Category) == 0)
						return -1;
					else if ((cat1 & r2.Category) == 0 && (cat2 & r2.Category) > 0)
						return 1;
				}

				return 0;
			}

			private LinkedHashtable myCategoryLookupTable;
			private ICollection myRules;
		}

		/// <summary>
		/// Page metrics for layout when printing: the pixel page size from PrintOptionsHelper with
		/// a 20-pixel margin on each side.
		/// </summary>
		protected class PrintOptionsImpl : IPrintOptions 
		{
			public PrintOptionsImpl(IDiagramDrawing diagram)
			{
				myPageSize = PrintOptionsHelper.getPageSizeInPixels(diagram, 
					Elrevia.Together.DrawingSurface.Util.Win32Drawing.Graphics);
				myMarginSize = new System.Drawing.SizeF(MARGIN, MARGIN);
			}

			public int getPageWidth()
			{
				// An 850-pixel-wide page gives 850 - 2*20 = 810 usable pixels; any fraction is
				// truncated by the cast.
				return (int)(myPageSize.Width - 2*myMarginSize.Width);
			}
			
			public int getPageHeight()
			{
				return (int)(myPageSize.Height - 2*myMarginSize.Height);
			}
			
			public int getFieldWidth()
			{
				return (int)myMarginSize.Width;
			}
			
			public int getFieldHeight()
			{
				return (int)myMarginSize.Height;
			}
			
			private const int MARGIN = 20;

			private SizeF myPageSize;
			private SizeF myMarginSize;
		}

		/// <summary>
		/// Bit flags combined into event categories; the rules test them with bitwise AND.
		/// </summary>
		private const int LOCATION = 1;
		private const int SIZE = 2;
		private const int STYLE = 4;
		private const int ADD = 8;
		private const int REMOVE = 16;
		/// <summary>
		/// Equals ADD|REMOVE (8 + 16), not a separate bit.
		/// </summary>
		private const int ADD_REMOVE = 24;
		private const int LAYOUT_REQUEST = 32;
		private const int VISIBLE = 64;
		private const int INVISIBLE = 128;
		private const int VIEW = 256;
		private const int LINK_P_CHANGED = 512;
		private const int REMOVED = 2048;
		private const int INNER_LAYOUT = 4096;
		private const int EXT_ADDED = 8192;
		private const int EXT_REMOVED = 16384;
		private const int EXT_ADDED_LR = 32768;
		private const int EXT_SHOWN = 65536;
		private const int EXT_HIDDEN = 131072;
		private const int MOVABLE_LINK_LABEL = 262144;

		private LayoutConverter myLayoutConverter = null;

		/// <summary>
		/// Signature shared by all rule handlers; they receive the elements to process.
		/// </summary>
		private delegate void ProcessElements(ICollection elements);

		protected IDiagramDrawing myDiagram;
		private LinkedHashtable myEventRules = null;

		/// <summary>
		/// One flag shared by all guarded entry points, protected so subclasses can read or set it.
		/// </summary>
		private bool layouting = false;
		protected bool Layouting
		{ 
			set
			{
				layouting = value;
			}
			get
			{
			  return layouting;
			}
		}

		public void toggleLayoutDebugWindow() 
		{
		}

		/// <summary>
		/// The link class identifiers passed to every LayoutConverter and filled by the static
		/// constructor.
		/// </summary>
		private static ArrayList ourInheritanceRegistrationClasses;

	}
}
