/*
 * Connects a drawing surface to a layout engine: DiagramLayout takes layout requests and diagram
 * change events and forwards them to a LayoutConverter. The other types present figures,
 * rectangles and polygons to the engine as layout items, and those items expose their outlines
 * through path iterators. Whole, partial and event-driven layouts share one Layouting flag, so a
 * request that arrives while another is running is dropped, not queued. Change events are first
 * classified against an ordered table of bit-mask rules. They are then sorted so an element's
 * parents, anchor and link ends come before it, and each element is dispatched on its own to the
 * handler bound to its rule.
 */
using System;
using System.Collections;
using System.Drawing;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Util;
using Elrevia.Together.DrawingSurface.Shapes.Figure;
using com.tormera.modules.nlayout;
using com.tormera.modules.nlayout.graph;
using Elrevia.Together.Diagram.Layout.stub;
namespace Elrevia.Together.Diagram.Layout
{
	/// <summary>
	/// Subclasses change behaviour by overriding the protected virtual ...Int methods and the
	/// ignored-element lists, while the public entry points keep the guard and the exception
	/// handling.
	/// </summary>
	public class DiagramLayout : IDiagramLayoutEx
	{
		/// <summary>
		/// True while a guarded entry point runs; layout, layoutPartial, elementsChanged and
		/// elementsChangedNoFeedback check it, set it and reset it.
		/// </summary>
		private bool _Layouting;
		private LayoutConverter _LayoutConverter;
		protected IDDrawing myDiagram;
		/// <summary>
		/// Rule-to-handler table built lazily by class_prop; the order of its keys is the order in
		/// which rules are tried and categories are ranked.
		/// </summary>
		private LinkedHashtable _ClassProp;
		public DiagramLayout(IDDrawing diagram)
		{
			myDiagram = diagram;
			// This assigns a static member of LayoutAccess, so each new DiagramLayout replaces the
			// service manager seen by every instance.
			com.tormera.modules.nlayout.LayoutAccess.ServiceManager = new LayoutServiceManager();
			_LayoutConverter = new LayoutConverter(diagram,new LayoutPropertyManager());
			// Both getter methods are virtual and called from the constructor, so overrides run
			// before a derived class's constructor body and can't rely on that class's fields.
			_LayoutConverter.setElementsIgnoredToLayout(getIgnoredElementsTo());
			_LayoutConverter.setElementsIgnoredFromLayout(getIgnoredElementsFrom());
        }
        public void setProperty(string propName, string propValue)
        {
            _LayoutConverter.LayoutPropertyManager.setValue(propName,propValue);
        }
        public void setAlgorithm(string algorithm)
        {
            _LayoutConverter.LayoutPropertyManager.CurrentAlgorithm=algorithm;
        }
		#region IDiagramLayout Members
		/// <summary>
		/// Returns at once without effect if any guarded operation is in progress. An exception
		/// from the layout is discarded, and finally still clears the flag so a failed run doesn't
		/// block later ones.
		/// </summary>
		public void layout(bool forPrint)
		{
			if (Layouting)
				return;
			Layouting = true;
			try
			{
				doLayoutInt(forPrint);
			}
		   	catch(Exception)
			{
			}
			finally
			{
				Layouting = false;
			}
		}

        public Point predictAffixedChild(IDNode node,Point pt)
        {
            return _LayoutConverter.predictAffixedChild(node,pt);
        }
        /// <summary>
        /// Unlike the other entry points this one ignores the Layouting flag, so it can run during
        /// a layout; exceptions are discarded.
        /// </summary>
        public void layoutInnerSubstructure(IDNode diagnode)
		{
			try
			{
				_LayoutConverter.layoutInnerSubstructure(diagnode);
			}
		   	catch(Exception)
			{
			}
		}

		/// <summary>
		/// Guarded like layout; elementsChangedInt categorizes every event item and dispatches the
		/// elements.
		/// </summary>
		public void elementsChanged(IDiagramEvent diagEvent)
		{
			if (Layouting)
				return;
			Layouting = true;
			try
			{
				elementsChangedInt(diagEvent);
			}
		   	catch(Exception)
			{
			}
			finally
			{
				Layouting = false;
			}
		}	
		/// <summary>
		/// Same guard as elementsChanged, but elementsChangedNoFeedbackInt collects only the
		/// elements matching one fixed mask and sends them to the converter together.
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
		   	catch(Exception)
			{
			}
			finally
			{
				Layouting = false;
			}
		}
		/// <summary>
		/// Calculates a default link shape when a link is created, or one of its anchorpoints moved.
		/// This method is called by the drawing surface whenever a link is created and/or an arrow is moved.
		/// </summary>
		/// <param name="link">the link for which the points are calculated</param>
		/// <param name="actPoint">the point marking the movement of the mouse pointer</param>
		/// <param name="segNo">the number of the anchorpoint that is moved</param>
		/// <returns>the new calculated points the drawing surface will use</returns>
		public Point[] calculateLink(IDLink link, Point actPoint, int segNo, int changeType, bool applyDefaultBody)
		{
			// Not guarded by Layouting; a null result means the converter threw.
			return calculateLinkInt(link,actPoint,segNo,changeType,applyDefaultBody);
		}
		
		public void layoutPartial(ICollection diagramElements)
		{
			if (Layouting)
				return;
			Layouting = true;
			try
			{
				doPartialLayoutInt(diagramElements);
			}
		   	catch(Exception)
			{
			}
			finally
			{
				Layouting = false;
			}
		}

        /// <summary>
        /// Virtual and unguarded; the links go straight to the converter.
        /// </summary>
        public virtual void routeLinks(ICollection linksEnum)
        {
			_LayoutConverter.routeLinks(linksEnum);
        }
		#endregion

		/// <summary>
		/// Built on first use and cached. Rules are tried in key order and the first match wins, so
		/// an item matching several masks goes to the earliest of them. Each rule's Category also
		/// serves as the key for finding its handler, and every Category in the table is distinct.
		/// </summary>
		private LinkedHashtable class_prop()
		{
			if (_ClassProp == null)
			{
				_ClassProp = new LinkedHashtable();
				_ClassProp.Add(new Rule(true, 393216),
					new ProcessElements(DontCareGroupUpdated)); 
				_ClassProp.Add(new Rule(true, 278528),
					new ProcessElements(selectedGroupUpdatedInt)); 
				_ClassProp.Add(new Rule(false, 147456),
					new ProcessElements(selectedGroupDeletedInt));
				_ClassProp.Add(new Rule(true, 270336),
					new ProcessElements(selectedGroupUpdatedInt));
				_ClassProp.Add(new Rule(true, 327680),
					new ProcessElements(selectedGroupUpdatedInt));
				_ClassProp.Add(new Rule(false, 73728),
					new ProcessElements(selectLinkEvent));
				_ClassProp.Add(new Rule(true, 294912),
					new ProcessElements(selectedGroupReshapedIntSetDefaultPos));
				_ClassProp.Add(new Rule(false, 32768),
					new ProcessElements(DontCareGroupReshaped));
				_ClassProp.Add(new Rule(true, 262146),
					new ProcessElements(selectedGroupUpdatedInt));
				_ClassProp.Add(new Rule(true, 262145),
					new ProcessElements(selectedGroupUpdatedInt));
				_ClassProp.Add(new Rule(false, 2),
					new ProcessElements(selectedGroupReshapedIntDontSetDefaultPos));
				_ClassProp.Add(new Rule(false, 1),
					new ProcessElements(selectedGroupReshapedIntSetDefaultPos));
				_ClassProp.Add(new Rule(false, 4096),
					new ProcessElements(selectedGroupInnerLayoutInt));
			}
			return _ClassProp;
		}
		/// <summary>
		/// Both lists default to empty. The constructor reads them once and passes them to the
		/// converter.
		/// </summary>
		protected virtual IList getIgnoredElementsTo()
		{
			return new ArrayList();
		}

		protected virtual IList getIgnoredElementsFrom()
		{
			return new ArrayList();
		}

		
		#region Interface methods implementation --> Layout
        /// <summary>
        /// Only items matching mask 32771 are collected, with no ignore list and no clearing. They
        /// are sent together, without categorizing or parent ordering, and nothing is sent when
        /// none match.
        /// </summary>
        protected virtual void elementsChangedNoFeedbackInt(IDiagramEventGroup diagEventGroup)
		{
			LinkedHashtable elementsToLayout = new LinkedHashtable();
			ExtractDiagramElements(diagEventGroup, 32771, elementsToLayout, null, false);
			if (elementsToLayout.Count > 0)
				_LayoutConverter.selectedGroupUpdated(elementsToLayout.Keys);
		}
		
		/// <summary>
		/// Returns what must be handled before diagel: its container parent only when that parent
		/// is itself nested (a parent whose own Parent is null is left out), its anchor, and for
		/// links the source and destination. diagel.Parent must not be null.
		/// </summary>
		protected virtual IList getImmediateParents(IDElement diagel)
		{
			IList ret = new ArrayList();
			if (diagel.Parent.Parent != null)
				ret.Add(diagel.Parent);
			IDElement anc = diagel.Anchor;
			if (anc != null)
				ret.Add(anc);
			if (diagel is IDLink)
			{
				IDLink link = diagel as IDLink;
				if (link.Source != null)
					ret.Add(link.Source);
				if (link.Destination != null)
					ret.Add(link.Destination);
			}
			return ret;
		}
		
		/// <summary>
		/// Reorders so each element comes after those of its immediate parents that are also in the
		/// table, otherwise keeping the incoming order. Each round takes the first pending element,
		/// and addParentsSaveOrder removes it from events, so events ends up empty.
		/// </summary>
		protected LinkedHashtable sortEventsAsInherit(LinkedHashtable events)
		{
			LinkedHashtable ret = new LinkedHashtable();
			while (events.Count>0)
			{
				addParentsSaveOrder(events.ObjectAt(0) as IDElement,ret,events);
			}
			return ret;
		}

		/// <summary>
		/// Depth-first: parents still pending are moved into added before diagel, keeping their
		/// values, and parents already moved or never present are skipped. Example: pending [link,
		/// nodeA] with nodeA as the link's source becomes [nodeA, link].
		/// </summary>
		private void addParentsSaveOrder(IDElement diagel,LinkedHashtable added,LinkedHashtable to_add)
		{
			foreach (IDElement parent in getImmediateParents(diagel))
			{
				if (to_add.ContainsKey(parent))
					addParentsSaveOrder(parent,added,to_add);
			}
			added.Add(diagel,to_add[diagel]);
			to_add.Remove(diagel);
		}

		protected virtual void elementsChangedInt(IDiagramEvent diagEvent)
		{
			// two passes: first select in which category every element falls to, then process them in the appropriate order
			LinkedHashtable diagElementsCategory = new LinkedHashtable();
			foreach (IDiagramEventItem eventItem in diagEvent.getEventItemsCollection())
			{
				foreach (Rule rule in class_prop().Keys)
				{
					int foundCategory;
					// Example with an item of category 3: the rules before Rule(false, 2) all
					// fail, including the exact Rule(true, 262146) since 3 & 262146 is 2, not
					// 262146. Rule(false, 2) then matches because 3 & 2 is 2, so the element gets
					// category 2.
					foundCategory = eventItem.Category & rule.Category;
					// && binds tighter than ||, so exact rules need every bit of their mask and
					// the others need any bit. Items matching no rule are left out and get no
					// processing.
					if (rule.ExactMatch && foundCategory == rule.Category || !rule.ExactMatch  && foundCategory > 0)
					{
                        // the element belongs to this category
						diagElementsCategory[eventItem.DiagramElement] = rule.Category;
						break;
					}
				}
			}
			// The category sort runs first, so sortEventsAsInherit only moves elements as far as
			// needed to put parents ahead.
			diagElementsCategory.Sort(new CategoryComparer(class_prop().Keys,diagElementsCategory));
			diagElementsCategory=this.sortEventsAsInherit(diagElementsCategory);
			// second pass
			IList sortedElements = new ArrayList();
			{
				// rest holds the elements not yet processed: it is given to the converter before
				// the loop, each element is removed just before its handler runs, and it is
				// cleared at the end.
				Hashtable rest = new Hashtable(diagElementsCategory);
				_LayoutConverter.setSoonLayoutedShapes(rest);
				foreach (IDElement diagElem in diagElementsCategory.Keys)
				{
					// process elements of one single category
					int category = (int) diagElementsCategory[diagElem];
                	// Handlers always receive a one-element list, which is reused and cleared
                	// after each call.
                	sortedElements.Add(diagElem);
					rest.Remove(diagElem);
					// Each stored category is some rule's Category, so a handler is found. A
					// handler's exception is discarded and the next element still runs.
					ProcessElements procel = getProcessElementsMethod(category);
					try
					{
						procel(sortedElements);
					}
					catch (Exception ) {}
					sortedElements.Clear();
				}
				rest.Clear();
			}
		}

        /// <summary>
        /// Linear scan that returns null when no rule has exactly this category.
        /// </summary>
        private ProcessElements getProcessElementsMethod(int category)
		{
			foreach (Rule rule in class_prop().Keys)
			{
				if (rule.Category == category)
				{
					return class_prop()[rule] as ProcessElements;
				}
			}
			return null;
		}
        /// <summary>
        /// Adds each element returned by getEventItems for the mask unless toIgnore contains it; a
        /// null toIgnore skips none. clear empties elements first, and a null item array leaves
        /// elements unchanged apart from that.
        /// </summary>
        protected void ExtractDiagramElements(IDiagramEventGroup diagEventGroup, int category, LinkedHashtable elements,
			LinkedHashtable toIgnore, bool clear)
		{
			if (clear)
				elements.Clear();
			IDiagramEventItem[] eventItems = diagEventGroup.getEventItems(category, true);
			if (eventItems == null)
				return;
			for (int i = 0; i < eventItems.Length; i++)
			{
				IDiagramEventItem eventItem = eventItems[i];
				if (toIgnore == null || !toIgnore.Contains(eventItem.DiagramElement))
					elements.Add(eventItem.DiagramElement);
			}
		}

		#endregion

			

		#region CalculateLink
		/// <summary>
		/// Calculates a default link shape when a link is created, or one of its anchorpoints moved.
		/// This method is called by the drawing surface whenever a link is created and/or an arrow is moved.
		/// </summary>
		/// <param name="link">the link for which the points are calculated</param>
		/// <param name="actPoint">the point marking the movement of the mouse pointer</param>
		/// <param name="segNo">the number of the anchorpoint that is moved</param>
		/// <returns>the new calculated points the drawing surface will use</returns>
		protected virtual Point[] calculateLinkInt(IDLink link, Point actPoint, int segNo, int changeType, bool applyDefaultBody)
		{
			// A converter exception yields null in place of points.
			try
			{
				return _LayoutConverter.calculateLink(link,actPoint,segNo,changeType,applyDefaultBody);
			}
			catch (Exception )
			{
				return null;
			}

		}
		#endregion
		#region Event handling

		/// <summary>
		/// Bound to Rule(true, 393216): matching elements get no layout work, and because they
		/// match this early rule they never reach a later one.
		/// </summary>
		private void DontCareGroupUpdated(ICollection updatedItems)
		{

		}

		/// <summary>
		/// Bound to Rule(false, 73728): created-group handling without overlap avoidance, with the
		/// elements' coordinates taken as valid.
		/// </summary>
		private void selectLinkEvent(ICollection createdElements)
		{
			groupCreatedInt(createdElements,false,true);
		}

		/// <summary>
		/// Bound to Rule(false, 32768): created-group handling with overlap avoidance, and
		/// coordinates not taken as valid.
		/// </summary>
		private void DontCareGroupReshaped(ICollection createdElements)
		{
			groupCreatedInt(createdElements,true,false);
		}


		protected virtual void groupCreatedInt(ICollection createdElements,bool avoidNodeOverlapping,bool validCoordinates)
		{
			_LayoutConverter.selectedGroupCreated(createdElements,avoidNodeOverlapping,validCoordinates);
		}

		protected virtual void selectedGroupInnerLayoutInt(ICollection reshapedElements)
		{
			_LayoutConverter.selectedGroupInnerLayout(reshapedElements);
		}



		/// <summary>
		/// Used for Rule(true, 294912) and Rule(false, 1): reshape with the default position
		/// prescription first, then the update.
		/// </summary>
		protected virtual void selectedGroupReshapedIntSetDefaultPos(ICollection reshapedElements)
		{
			selectedGroupReshapedInt(reshapedElements,true);
			selectedGroupUpdatedInt(reshapedElements);
		}

		/// <summary>
		/// Used for Rule(false, 2), which is the category an item of category 3 reaches in the
		/// example above: reshape only, no update.
		/// </summary>
		protected virtual void selectedGroupReshapedIntDontSetDefaultPos(ICollection reshapedElements)
		{
			selectedGroupReshapedInt(reshapedElements,false);
		}

		protected virtual void selectedGroupReshapedInt(ICollection reshapedElements, bool setDefaultPositionPrescription)
		{
			_LayoutConverter.selectedGroupReshaped(reshapedElements,setDefaultPositionPrescription);
		}

		protected virtual void selectedLinksUpdatedInt(ICollection reshapedElements)
		{
			_LayoutConverter.selectedLinksUpdated(reshapedElements);
		}

		protected virtual void selectedGroupDeletedInt(ICollection deletedElements)
		{
			_LayoutConverter.selectedGroupDeleted(deletedElements);
		}


		protected virtual void selectedGroupUpdatedInt(ICollection updatedElements)
		{
			_LayoutConverter.selectedGroupUpdated(updatedElements);
		}
		#endregion

		/// <summary>
		/// Unguarded bodies of layout and layoutPartial; overrides run inside the caller's
		/// Layouting guard, and the caller discards their exceptions.
		/// </summary>
		protected virtual void doLayoutInt(bool forPrint)
		{
			_LayoutConverter.doLayout(forPrint);
		}

		protected virtual void doPartialLayoutInt(ICollection diagramElements)
		{
			_LayoutConverter.doPartialLayout(diagramElements);
		}

		#region attributes
		protected IDDrawing Diagram
		{
			get { return myDiagram; }
		}
		/// <summary>
		/// Setting this to true from a subclass makes every guarded entry point return at once.
		/// </summary>
		protected bool Layouting
		{
			get { return _Layouting; }
			set { _Layouting = value; }
		}
		#endregion

		#region Layout debug

		public void toggleLayoutDebugWindow()
		{
		}
		#endregion

		/// <summary>
		/// One classification rule: Category is a bit mask, and ExactMatch chooses between
		/// requiring all of its bits or any of them.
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
		/// Walking the rules in order, the first rule whose mask shares bits with exactly one of
		/// the two categories decides, and the element sharing bits comes first. Example:
		/// categories 2 and 1 are split by Rule(true, 262146), since 2 &amp; 262146 is 2 and 1
		/// &amp; 262146 is 0, so 2 sorts first. Returns 0 when no rule separates them.
		/// </summary>
		private class CategoryComparer : IComparer
		{
			private LinkedHashtable _CategoryLookup;
			private ICollection _Rules;

			public CategoryComparer(ICollection rules, LinkedHashtable categoryLookupTable)
			{
				_Rules = rules;
				_CategoryLookup = categoryLookupTable;
			}

			#region IComparer Members

			public int Compare(object o1, object o2)
			{
				IDElement diagElem1 = o1 as IDElement;
				IDElement diagElem2 = o2 as IDElement;

				// Both objects must be keys of the lookup table with an int value.
				int category1 = (int)_CategoryLookup[diagElem1];
				int category2 = (int)_CategoryLookup[diagElem2];
				foreach (Rule rule in _Rules)
				{
					if (((category1 & rule.Category) > 0) && ((category2 & rule.Category) == 0))
						return -1;
					else if (((category1 & rule.Category) == 0) && ((category2 & rule.Category) > 0))
						return 1;
				}
				return 0;
			}

			#endregion
		}

		/// <summary>
		/// Signature shared by every handler in the rule table.
		/// </summary>
		private delegate void ProcessElements(ICollection elements);
	}


    
	/// <summary>
	/// Subclasses supply bounds, a point test and a path container; this class derives the
	/// rectangle tests, path iteration, transforms and intersection points from them.
	/// </summary>
	public abstract class AbstractLayoutItem : ILayoutItem, IDisposable
	{
		/// <summary>
		/// Serves as the Hashtable comparer in getIntersectionPoints: two points count as equal
		/// only when X and Y both match, which removes duplicates.
		/// </summary>
		private class PointComparer : IComparer
		{
			#region IComparer Members

			public int Compare(object o1, object o2)
			{
				PointF p1 = (PointF)o1;
				PointF p2 = (PointF)o2;
				if (p1.X < p2.X)
					return 1;
				if (p1.X > p2.X)
					return -1;
				if (p1.Y < p2.Y)
					return 1;
				if (p1.Y > p2.Y)
					return -1;
				return 0;
			}

			#endregion
		}
		#region ILayoutItem Members

		public abstract bool isRectangular();

		public abstract Rectangle getBounds();

		public abstract void setBounds(Rectangle bounds);

		/// <summary>
		/// Tests only the top-left and bottom-right corners with contains(x, y).
		/// </summary>
		public bool contains(int x, int y, int w, int h)
		{
			return contains(x, y) && contains(x + w, y + h);
		}

		/// <summary>
		/// True when at least one of the four corners lies inside the shape.
		/// </summary>
		public bool intersects(int x, int y, int w, int h)
		{
			return (contains(x, y) 
				|| contains(x + w, y)
				|| contains(x + w, y + h)
				|| contains(x, y + h));
		}

		public abstract ILayoutItem clone();

		/// <summary>
		/// Iterates the item's own path container without closing it, and ContainerPathIterator
		/// still appends a close step.
		/// </summary>
		public IPathIterator getPathIterator()
		{
			return new ContainerPathIterator(getPathContainer(), false);
		}

		/// <summary>
		/// Only the bounds pass through the transform; subclasses apply it through setBounds.
		/// </summary>
		public void transform(LIAffineTransform at)
		{
			setBounds(at.transform(getBounds()));
		}

		abstract public void Dispose();

		public abstract bool contains(int x, int y);
		/// <summary>
		/// Each line step of the given path is intersected with every non-horizontal segment of
		/// this item's closed outline, and step end points inside the item are added too. Curve and
		/// close steps contribute nothing.
		/// </summary>
		public System.Collections.ICollection getIntersectionPoints(IPathIterator pathIterator)
		{
			Hashtable points = new Hashtable(null, new PointComparer());
			// p holds the previous path point and is replaced by the first move or line step.
			PointF   p = new PointF(1e30f, 1e30f);
			ICollection pathSegments = PathContainer.getClosedPath(getPathContainer().getPathSegments());
			while (!pathIterator.isDone())
			{
				double[] d = new double[6];
				int type = pathIterator.currentSegment(d);
				switch(type)
				{
					case (int)PathIteratorConstants.SEG_LINETO :
						foreach (IPathSegment pathSegment in pathSegments)
						{
							PointF lastPoint = pathSegment.getFirstPoint();
							if (lastPoint.Y != pathSegment.getLastPoint().Y)
								addCollection(points, pathSegment.intersectWithLine(p, new PointF((float)d[0], (float)d[1])));
						}
						p = new PointF((float)d[0], (float)d[1]);
						// Coordinates are truncated to int for the inside test.
						if (!points.Contains(p) && contains((int)p.X, (int)p.Y))
							points[p] = null;
						break;
					case (int)PathIteratorConstants.SEG_MOVETO :
						p = new PointF((float)d[0], (float)d[1]);
						if (!points.Contains(p) && contains((int)p.X, (int)p.Y))
							points[p] = null;
						break;
					case (int)PathIteratorConstants.SEG_CLOSE :
						break;
					case (int)PathIteratorConstants.SEG_QUADTO :
						break;
					case (int)PathIteratorConstants.SEG_CUBICTO :
						break;
				}
				pathIterator.next();
			}
			// Fewer than two distinct points gives an empty list. Example: a move outside followed
			// by a line to an inside point across one edge yields the crossing and the end point,
			// so both are returned, while a lone move inside yields one point and an empty result.
			if (points.Keys.Count > 1)
				return points.Keys;
			return new ArrayList();
		}

		/// <summary>
		/// The indexer overwrites an existing key instead of throwing, so repeated points are kept
		/// once.
		/// </summary>
		private static void addCollection(Hashtable points, ICollection add)
		{
			foreach (Object o in add)
				points[o] = null;
		}

		#endregion

		#region MyRegion

		protected abstract IPathContainer getPathContainer();

		#endregion
	}

	/// <summary>
	/// Live view of a figure holder: bounds and hit tests consult the holder and its current
	/// LayoutFigure on every call. The adapter must not be used after Dispose.
	/// </summary>
	public class LayoutItemAdapter : AbstractLayoutItem, IDisposable
	{
		private ILayoutFigureHolder _FigureHolder;

		public LayoutItemAdapter(ILayoutFigureHolder layoutFigureHolder)
		{
			_FigureHolder = layoutFigureHolder;
		}

		public override void Dispose()
		{
			_FigureHolder = null;
		}

		public override bool isRectangular()
		{
			return _FigureHolder.LayoutFigure.isRectangular();
		}

		public override Rectangle getBounds()
		{
			return _FigureHolder.getBounds();
		}

		protected override IPathContainer getPathContainer()
		{
			return _FigureHolder.LayoutFigure.getPathContainer();
		}

		public override void setBounds(Rectangle bounds)
		{
			_FigureHolder.setBounds(bounds);
		}

		public override bool contains(int x, int y)
		{
			return _FigureHolder.LayoutFigure.Contains(x, y);
		}

		/// <summary>
		/// Snapshot of the current figure and bounds, so setBounds on the clone leaves the holder
		/// untouched.
		/// </summary>
		public override ILayoutItem clone()
		{
			return new LayoutItemAdapterClone(_FigureHolder.LayoutFigure, getBounds());
		}

		protected ILayoutFigureHolder FigureHolder
		{
			get { return _FigureHolder; }
		}

	
	}

	/// <summary>
	/// Detached item pairing a figure with its own bounds; path and hit tests have the figure
	/// evaluate itself against _Bounds.
	/// </summary>
	public class LayoutItemAdapterClone : AbstractLayoutItem, IDisposable
	{
		private AbstractFigure _Figure;
		private Rectangle _Bounds;

		public LayoutItemAdapterClone(Elrevia.Together.DrawingSurface.Shapes.Figure.AbstractFigure layoutFigure, Rectangle bounds)
		{
			_Figure = layoutFigure;
			_Bounds = bounds;
		}

		public override void Dispose()
		{
			_Figure = null;
		}

		public override bool isRectangular()
		{
			return _Figure.isRectangular();
		}

		public override Rectangle getBounds()
		{
			return _Bounds;
		}

		protected override IPathContainer getPathContainer()
		{
			return _Figure.getPathContainer(_Bounds);
		}

		public override void setBounds(Rectangle bounds)
		{
			_Bounds = bounds;
		}

		public override bool contains(int x, int y)
		{
			return _Figure.Contains(x, y, _Bounds);
		}

		/// <summary>
		/// Copies share the figure but hold separate bounds, because Rectangle is a struct.
		/// </summary>
		public override ILayoutItem clone()
		{
			return new LayoutItemAdapterClone(_Figure, _Bounds);
		}
	
	}

	/// <summary>
	/// Hit tests use Rectangle.Contains, which counts the left and top edges but not the right and
	/// bottom ones. setBounds doesn't rebuild _Container, and clones share it.
	/// </summary>
	public class RectangleLayoutItem : AbstractLayoutItem
	{
		private Rectangle _Rect;
		private IPathContainer _Container;
		internal RectangleLayoutItem(Rectangle bounds, IPathContainer container)
		{
			_Rect = bounds;
			_Container = container;
		}
		public override bool isRectangular()
		{
			return true;
		}
		public override Rectangle getBounds()
		{
			return _Rect;
		}
		public override void setBounds(Rectangle bounds)
		{
			_Rect = bounds;
		}
		public override bool contains(int x, int y)
		{
			return _Rect.Contains(x, y);
		}
		public override ILayoutItem clone()
		{
			return new RectangleLayoutItem(_Rect, _Container);
		}
		public override void Dispose()
		{
			_Container = null;
		}
		protected override IPathContainer getPathContainer()
		{
			return _Container;
		}
	}

	/// <summary>
	/// isRectangular is always false; hit tests pass both the bounds and the path to
	/// AbstractFigure.Contains. Clones share the container.
	/// </summary>
	public class PolygonLayoutItem : AbstractLayoutItem
	{
		private Rectangle _Rect;
		private IPathContainer _Container;
		public PolygonLayoutItem(Rectangle bounds, IPathContainer container)
		{
			_Rect = bounds;
			_Container = container;
		}
		public override bool isRectangular()
		{
			return false;
		}
		public override Rectangle getBounds()
		{
			return _Rect;
		}
		public override void setBounds(Rectangle bounds)
		{
			_Rect = bounds;
		}
		public override ILayoutItem clone()
		{
			return new PolygonLayoutItem(_Rect, _Container);
		}
		public override void Dispose()
		{
			_Container = null;
		}
		protected override IPathContainer getPathContainer()
		{
			return _Container;
		}
		public override bool contains(int x, int y)
		{
			return AbstractFigure.Contains(x, y, _Rect, _Container);
		}
	}

	public class LayoutItemFactory
	{
		/// <summary>
		/// Closed path of five points whose last repeats the first. Example: a rect at (10,20)
		/// sized 30x40 gives (10,20), (40,20), (40,60), (10,60), (10,20).
		/// </summary>
		public static ILayoutItem createAdapter(Rectangle rect)
		{
			PathContainer container = new PathContainer();
			container.addPoint(rect.Left, rect.Top);
			container.addPoint(rect.Right, rect.Top);
			container.addPoint(rect.Right, rect.Bottom);
			container.addPoint(rect.Left, rect.Bottom);
			container.addPoint(rect.Left, rect.Top);
			return new RectangleLayoutItem(rect, container); 
		}

		/// <summary>
		/// points must hold at least one entry. Bounds start as an empty rectangle at points[0],
		/// are combined with each point through Geom.Union and rounded; the path repeats points[0]
		/// to close. Example: (0,0), (10,0), (5,8) gives four path points ending at (0,0).
		/// </summary>
		public static ILayoutItem createAdapter(PointF[] points)
		{
			PathContainer container = new PathContainer();
			RectangleF rect = new RectangleF(points[0], new SizeF(0, 0));
			for (int i =0; i< points.Length; i ++)
			{
				rect = Geom.Union(rect, points[i]);
				container.addPoint(points[i]);
			}
			container.addPoint(points[0]);
			
			return new PolygonLayoutItem(Rectangle.Round(rect), container); 
		}
	}

	internal class ContainerPathIterator : IPathIterator
	{
		private LIAffineTransform _Transformer;
		private IEnumerator _Iterator;
		private bool _Done;

		/// <summary>
		/// Flattens every segment's path items into one list and appends a close step when any
		/// exist. The enumerator is advanced once so currentSegment is valid before the first
		/// next(), and an empty container starts done.
		/// </summary>
		public ContainerPathIterator(IPathContainer container, bool closePath)
		{
			ICollection segments = container.getPathSegments();
			if (closePath)
				segments = PathContainer.getClosedPath(segments);
			ArrayList groupedCorners = new ArrayList();
			foreach (IPathSegment pathSegment in segments)
				groupedCorners.AddRange(pathSegment.getPathItems());
			if (groupedCorners.Count > 0)
				groupedCorners.Add(new PathContainer.PathItem(PathIteratorConstants.SEG_CLOSE));
			_Iterator = groupedCorners.GetEnumerator();
			_Done = groupedCorners.Count == 0;
			if (groupedCorners.Count > 0)
				_Iterator.MoveNext();
			_Transformer = new LIAffineTransform();
		}

		#region IPathIterator Members

		/// <summary>
		/// Always reports the non-zero winding rule.
		/// </summary>
		public int getWindingRule()
		{
			return PathIteratorConstants.WIND_NON_ZERO;
		}

		public bool isDone()
		{
			return _Done;
		}

		/// <summary>
		/// Done once the enumerator passes the last item, which is the appended close step.
		/// </summary>
		public void next()
		{
			if (!_Iterator.MoveNext())
				_Done = true;
		}

		/// <summary>
		/// Writes x,y pairs to coords through the transformer: 2 values for move and line steps, 4
		/// for quad steps and 6 for cubic steps, so coords needs room for six. Other types, such as
		/// the close step, leave coords as it was.
		/// </summary>
		public int currentSegment(double[] coords)
		{
			PathContainer.PathItem corner = _Iterator.Current as PathContainer.PathItem;
			switch (corner.myType)
			{
				case PathIteratorConstants.SEG_MOVETO:
					double[] srcMoveTo = new double[]{corner.myPoint1.X, corner.myPoint1.Y};
					_Transformer.transform(srcMoveTo, coords, 1);
					break;
				case PathIteratorConstants.SEG_LINETO:
					double[] srcLineTo = new double[]{corner.myPoint1.X, corner.myPoint1.Y};
					_Transformer.transform(srcLineTo, coords, 1);
					break;
				case PathIteratorConstants.SEG_QUADTO:
					double[] srcQuadTo = new double[]{
						corner.myPoint1.X, corner.myPoint1.Y,
						corner.myPoint2.X, corner.myPoint2.Y
						};
					_Transformer.transform(srcQuadTo, coords, 2);
					break;
				case PathIteratorConstants.SEG_CUBICTO:
					double[] srcCubicTo = new double[]{
						corner.myPoint1.X, corner.myPoint1.Y,
						corner.myPoint2.X, corner.myPoint2.Y,
						corner.myPoint3.X, corner.myPoint3.Y
						                  };
					_Transformer.transform(srcCubicTo, coords, 3);
					break;
			}

			return corner.myType;
		}

		#endregion
	}

}
