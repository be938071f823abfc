using System;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Drawing2D;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Handles;
using Elrevia.Together.DrawingSurface.Shapes.Link;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.Diagram.Basics.Diagram.Util;
using Elrevia.Together.OpenAPI3.Model.Elements;

using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Inspector;

namespace Elrevia.Together.Diagram.Basics.Diagram.Shapes
{
	public class DiagramLinkShape :
        LinkShape,   // inherits Shape as well as shape changed event dispaching
        IDiagramLink
	{		
		/// <summary>
        /// Dummy visible object for handle.
		/// </summary>
        private class HandleVisibleObject : DummyVisibleObject
        {
            private IHandle myHandle;
            public HandleVisibleObject(IHandle handle)
            {
                myHandle = handle;
            }

            /// <summary>
            /// The handle's display box becomes its visible rectangle, so visibility checks include
            /// handles that lie outside the line's own bounds.
            /// </summary>
            public override Rectangle getVisibleRect(
                VisibleRequest visibleRequest,
                bool scanChildShapes)
            {
                return myHandle.DisplayBox;
            }
        }	  

		#region Constructor

		/// <summary>
		/// Static constructor
		/// </summary>
		static DiagramLinkShape()
		{
			// This dashed black pen is shared by all links to outline property labels while their
			// link is selected.
			LABEL_SELECTION_PEN = new Pen (Color.Black);
			LABEL_SELECTION_PEN.DashStyle = DashStyle.Dash;
		}

		public DiagramLinkShape(
			Reference reference, 
			IDiagramElement parent,
			IDiagramElement source,	
			IDiagramElement dest)
			:base(source, dest)
		{		
			myReference = reference;

			myParent = parent;
      // The subscription to the parent's ShapeChanged event is removed in Dispose. Without that,
      // the parent would keep this link alive.
      myParent.ShapeChanged += new ShapeChangeHandler(OnParentChanged);

			Connectable = true;
			// The link's style inherits from the diagram's style.
			Style.setOwnerStyle (parent.Diagram.Style, true);
		}

		#endregion

		#region ContainsMoveOverHandles

        public virtual bool ContainsMoveOverHandles {
            get { return false; }
        }

		#endregion

		#region Inplace editors

        public virtual IShapeInplace BaseShapeInplace {
            get { return null; }
        }

        public virtual  IShapeInplace getShapeInplace (Point p)
        {
            return null;
        }

		#endregion

        #region getPaintPredecessor

        [System.Obsolete("Replaced by getPaintLayer()", false)]
        public virtual IDiagramElement getPaintPredecessor()
        {
            return null;
        }

        public virtual int getPaintLayer()
        {
            // The paint layer is derived from the parent's layer, so the link is painted relative
            // to the element it belongs to.
            return getPaintLayer(Parent.getPaintLayer());
        }

        #endregion	

        #region IDiagramElement Members

        public string ShapeView
        {
            get { return "Top"; }
        }

        public virtual string ShapePosition
        {
            get { return "Absolute"; }
        }

        public Reference ElementReference
		{
			get {	return myReference;	}
		}

		public Entity ElementEntity
		{
			get {	return myReference.getEntity ();}
		}

		public string getMetaclass()
		{
			return myReference.getEntity().getUniqueName().getMetaclass();
		}

        public string getRegistrationClass() 
        {
            string retVal = null;
            Entity entity = myReference.getEntity();
            if (entity != null)
            {
                retVal = entity.getPropertyValue("$registrationClass");
            }
            return retVal;
        }

		public int Id
		{
			get {	return myReference.getUniqueName().getID ();}
		}

		/// <summary>
		/// Returns the parent Diagram element. This is the element, where
		/// this element is 'displayed' in the parent diagram (eg. class element
		/// generally, but it can happen that an operation has a realtion ship,
		/// in this case the operation is the 'attribute', and a label, that 'is'
		/// the class wich owns the operation is the 'ParentDiagramElement')
		/// See SelfLinkShape.
		/// </summary>
		public IDiagramElement Parent
		{
			get {	return myParent; }
		}

		public virtual IDiagramElement ParentReferenceElement
		{
			get	
			{
				Reference ownerElement = ElementReference.getParentReference ();

				// may be null
				return ownerElement == null? null : Diagram.getDiagramElement (
						ownerElement.getUniqueName ().getID());
			}
		}

		public IDiagramDrawing Diagram
		{
			get {	return myParent.Diagram;}
		}

        public virtual IDiagramElementContainerSet ElementContainer
        {
            get { return null; }
        }

        public virtual void setContainerOrdered(IDiagramElement oneOfContainedElements,
            bool value)
        {
        }

		public ILinkShape LinkShape
		{
			get {	return this; }
		}

		public IDiagramElement Source
		{
			get {	return SourceShape as IDiagramElement; }
		}

		public IDiagramElement Destination
		{
			get { return DestinationShape as IDiagramElement; }
		}

        public virtual Point getChildOffset(Reference child)
        {
            return Point.Empty;
        }

        public override bool IsTraversable
        {
            get { return true; }
        }

        public override void Dispose()
        {
            base.Dispose();
            // The handler is removed before myParent is cleared, because Parent would be null
            // after that.
            Parent.ShapeChanged -= new ShapeChangeHandler(OnParentChanged);
            myParent = null;
            myReference = null;
        }

        #endregion

        #region handles			

        /// <summary>
        /// Adds the visible handles to the child visible objects.
        /// </summary>
        protected override ICollection getChildVisibleObjects(
            VisibleRequest visibleRequest,
            bool scanChildShapes,
            bool onlyOutside)
        {
            ArrayList ret = new ArrayList();
            ret.AddRange(base.getChildVisibleObjects(visibleRequest, scanChildShapes, onlyOutside));

            ArrayList handles = new ArrayList();
            addHandles(handles);
            foreach (IHandle handle in handles)
            {
                // Only visible handles are added, and handles are visible only while the link is
                // selected.
                if (handle.Visible)
                {
                    ret.Add(new HandleVisibleObject(handle));
                }
            }
            return ret;
        }

		#region pointTouched

		/// <summary>
		/// Invokes when a point is touched.
		/// </summary>
		/// <param name="p">The point touched.</param>
		/// <param name="ctrl">True if ctrl is pressed.</param>
		public virtual void pointTouched (
			Point p,
			bool ctrl)
		{
			// Point selection applies only to a selected link whose handles have already been
			// built.
			if ((myHandles == null) || ! Selected)
			{
				return;
			}
				
			willChange ();

			foreach (LazyLinkHandle handle in myHandles)
			{
				// The end points are never toggled by touch, so only the bend points can be
				// sub-selected.
				if (handle.Index == 0 || handle.Index == PointCount - 1)
				{
					continue;
                }

                if (handle.containsPoint(p.X, p.Y))
                {
                    // A hit toggles the handle's selection. A miss clears it unless Ctrl is held,
                    // which gives the usual add-to-selection behaviour.
                    handle.Selected = ! handle.Selected;
                } 
                else 
                {
                    if (!ctrl)
                    {
                        handle.Selected = false;
                    }
                }
			}
			
			changed (Basics.Diagram.ShapeEventCategory.DESIGN);
		}

		#endregion

        #region subSelection

        public virtual ICollection SubSelectedPointIndices 
        {
            get
            {
                ArrayList ret = new ArrayList ();
                // This throws if handles have not been built yet, because myHandles is still null.
                foreach (LazyLinkHandle handle in myHandles) 
                {
                    if (handle.Selected) 
                    {
                        ret.Add(handle.Index);
                    }
                }
                return ret;
            }
        }

        #endregion

		#region Selection

		public bool Selected
		{
			get { return mySelected;}

			set 
			{
				if (mySelected != value)
				{
					// The field is set before OnSelected runs, because updateHandle reads
					// mySelected rather than its state argument.
					mySelected = value;

					willChange ();
					OnSelected (mySelected);
					changed (Basics.Diagram.ShapeEventCategory.DESIGN);

					if ( null != mySelectionChanged )
					{
                        mySelectionChanged(this);
					}		
				}
			}
		}

		/// <summary>
		/// OnSelected event inplementation. If the value is true it make the handlers visible and
		/// enables them otherwize.
		/// </summary>
		/// <param name="selected"></param>
		protected virtual void OnSelected (
			bool selected)
		{
			//the paint is made by the service inplace making handles the only necessary data
			ArrayList handles = new ArrayList ();
			addHandles (handles);
		
			//iterates throw all the handles, and updates them
			foreach (AbstractHandle handle in handles)
			{
				updateHandle (handle, selected);
			}

            // process property attached shapes
            ICollection propelements = DEUtil.GetReferencedPropertyElements(this);
            foreach (IDiagramElement element in propelements)
            {
                IShape shape = (IShape)element;
                // Property labels attached to the link are highlighted with the dashed pen while
                // the link is selected, and cleared otherwise.
                shape.HighlightPen = selected ? LABEL_SELECTION_PEN : null;
                shape.Highlighted = selected;
            }
		}

		/// <summary>
		/// Updates the handle.
		/// </summary>
		/// <param name="handle">The handle to update.</param>
		/// <param name="state">The enable state to set.</param>
		protected void updateHandle (
			IHandle handle,
			bool state)
		{
			//Doesn't show the handles if the detail is not shown.
			handle.Enabled = mySelected;
			handle.Visible = mySelected;

			//if the state is false (we must hide the handlers we sould deselect them first)
			if (!state)
			{
				handle.Selected = false;
			}
		}

		#endregion

		public override bool IsHandleContainer
		{
			get { return true; }
		}

        /// <summary>
		/// Specifies whether this shape can be selected even if it is not visible
		/// (Overwrites Shape.Selectable to not use Shape.Visible).
		/// </summary>
        public virtual bool Selectable
        {
            get { return true;  }
        }

        #region hide/show

		public bool Hidden
		{
			get
			{
				// The link also counts as hidden whenever its parent is hidden, even though
				// setting this property stores only the link's own flag.
				return myHidden || Parent.Hidden; 
			}
			set
			{
				// set only if different
				if (value != myHidden)
				{
					myHidden = value;

					if (myHidden)
					{
						// Hiding is reported as both invisible and detached, and showing as both
						// visible and attached, so that listeners can update visibility and
						// attachments together.
						updateEventCategory (Basics.Diagram.ShapeEventCategory.INVISIBLE |
							Basics.Diagram.ShapeEventCategory.ATTACH_REMOVED);
					}
					else
					{
						updateEventCategory (Basics.Diagram.ShapeEventCategory.VISIBLE |
							Basics.Diagram.ShapeEventCategory.ATTACH_ADDED);
					}
                    OnHidden(myHidden);
					changed ();
				}
			}
		}

        protected virtual void OnHidden(bool hidden)
        {
        }

        public override bool Visible
        {
            get { return base.Visible && Parent.Visible && !Hidden; }
        }

        protected virtual void OnParentChanged(ShapeEventType type,
            IShape shape, int category)
        {
            if (type == ShapeEventType.SHAPE_CHANGED)
            {
                checkVisibilityCategories(category);
                changed();
            }
        }

        protected override void updateEventCategoryOnParticipantChanged(
            IShape shape, int category)
        {
            // A design change on a participant counts as an attachment change only for a visible
            // link, and only if it is not already an attach or detach event.
            if (checkCategory(category, Basics.Diagram.ShapeEventCategory.DESIGN) &&
                !checkCategory(category, Basics.Diagram.ShapeEventCategory.ATTACH_REMOVED) &&
                !checkCategory(category, Basics.Diagram.ShapeEventCategory.ATTACH_ADDED) &&
                Visible) 
            {
                updateEventCategory(Basics.Diagram.ShapeEventCategory.ATTACH_CHGED);
            }
            checkVisibilityCategories(category);
        }
        
        protected void checkVisibilityCategories(int category)
        {
            if (checkCategory(category, Basics.Diagram.ShapeEventCategory.VISIBLE))
            {
                updateEventCategory(Basics.Diagram.ShapeEventCategory.VISIBLE);
            }
            else if (checkCategory(category, Basics.Diagram.ShapeEventCategory.INVISIBLE) &&
                Visible)
            {
                updateEventCategory(Basics.Diagram.ShapeEventCategory.INVISIBLE);
            }
            if (checkCategory(category, Basics.Diagram.ShapeEventCategory.ATTACH_ADDED))
            {
                updateEventCategory(Basics.Diagram.ShapeEventCategory.ATTACH_ADDED);
            }
            else if (checkCategory(category, Basics.Diagram.ShapeEventCategory.ATTACH_REMOVED) &&
                Visible)
            {
                updateEventCategory(Basics.Diagram.ShapeEventCategory.ATTACH_REMOVED);
            }
        }

        #endregion

		#endregion

        #region bounds 

        public virtual bool IsBoundsPersistent 
        {
            get { return true; }
        }        

        #endregion

		#region Indicators

        public sealed override void addHandles(ArrayList handles) {
            // add these shapes with the method addLazyHandle to listen on them
            if (myHandles == null && PointCount >= 2) 
            {
                myHandles = new ArrayList(PointCount);

                constructHandles();
            }

            handles.AddRange(myHandles);
        }

        protected virtual void constructHandles()
        {
            for (int n = 0; n < PointCount; n++)
            {
                // The end points get a handle only if the subclass allows it. Every interior point
                // always gets a move handle.
                if ((n == 0 && HasSourceHandle)      || 
                    (n == PointCount-1 && HasDestHandle ) ||
                     n > 0 && n < PointCount-1)
                {
                    //this last set of handles become now Invisible, though they will be enabled 
                    //when a point is touched
                    addLazyHandle(n, getLinkHandleType(n));
                }
            } 
        }

        protected virtual bool HasSourceHandle {
            get { return true; }
        }

        protected virtual bool HasDestHandle {
            get { return true; }
        }

        /// <summary>
        /// Return the link handle type of a given point index.        
        /// </summary>
        /// <param name="index">Index of the point.</param>
        protected string getLinkHandleType (int index)
        {
            if (index < 0 || index > PointCount - 1)
            {
                return null;
            }
    
            return 
                index == 0  ? "Route_Link_Source" :
                    index == PointCount - 1 ? "Route_Link_Dest" : "Move_Link";
        }

        protected void addLazyHandle(int index, string type) 
        {    
            LazyLinkHandle handle = new LazyLinkHandle (this, index, type);
            addHandle (handle, index);
        }

        protected void addHandle(IHandle handle, int index) {
            if (myHandles == null || index < 0) 
            {
                return;
            }
            // An out-of-range index is clamped to an append. This keeps the insert valid when some
            // end handles were skipped.
            if (index > myHandles.Count)
            {
                index = myHandles.Count;
            }
            myHandles.Insert(index, handle);
            updateHandle(handle, Selected);
        }

        protected override void beforeRemovePoints()
        {
            // Clearing the cache forces the handles to be rebuilt for the new point list on the
            // next addHandles call.
            myHandles = null;
        }

		#endregion

        #region Draw

        public override void putPaint(ILayerSet ls, IDrawingGraphics g,
            int parentLayer)
        {
            base.putPaint(ls, g, parentLayer);
    
            // draw the handles seperatly
            if ((g.Mode & PaintMode.NO_SELECTION) == 0 && Selected) 
            {
                ArrayList z = new ArrayList();
                addHandles(z);
                putHandles(z, ls, g, getPaintLayer(parentLayer));
            }
        }

        #endregion

		#region Labels

        public virtual StringCollection getLabelCollection() 
        {
            StringCollection coll = new StringCollection();
            foreach (INodeShape labelShape in LabelShapes)            
            {
                if (labelShape is ITextShape)                 
                {
                    coll.Add((labelShape as ITextShape).Text);
                }
            }
            return coll;
        }

        #endregion

        #region Event Listener
				
		/// <summary>
		/// Adds a listener, which is invoked when the view of this element has
		/// changed.		
		/// </summary>
		public event ElementChanged ViewChanged
		{
			add {	myViewChanged = (ElementChanged) Delegate.Combine (myViewChanged, value); }
			remove {	myViewChanged = (ElementChanged) Delegate.Remove (myViewChanged, value); }
		}

		/// <summary>
		/// Adds a listener, which is invoked when the selection of this element has
		/// changed.
		/// </summary>
		public event ElementChanged SelectionChanged
		{
			add {	mySelectionChanged = (ElementChanged) Delegate.Combine (mySelectionChanged, value); }
			remove {	mySelectionChanged = (ElementChanged) Delegate.Remove (mySelectionChanged, value); }
		}

		/// <summary>
		/// Invoked when the view has changed. Refresh the text shown
		/// in the labels.
		/// </summary>
		public virtual void updateView ()
		{
            updateStyle();
            setHyperlinkStyle ();
            setRequirementStyle ();

            // to be overridden...
            doSpecificUpdate();

            // tell any listeners
            fireViewChanged ();
		}

        protected virtual void doSpecificUpdate()
        {
        }

		protected void fireViewChanged ()
		{
			if ( null != myViewChanged )
			{
				myViewChanged (this);
			}
		}

		/// <summary>
		/// Hook method for setting the style.
		/// </summary>
		protected virtual void updateStyle()
		{
		}
			
		protected virtual void setHyperlinkStyle ()
		{
			// When the diagram sets this option, the hyperlink styling is skipped entirely,
			// including removal of an existing hyperlink state.
			if (Diagram.getOption ("NoHyperlinksToShow") != null) return;

			ITextShape label = findLabelByPropName ("@label");
			if (label != null)
			{
				string url = ElementEntity.getPropertyValue ("@url");
				// Text made only of whitespace counts as no link.
				bool isHyperlink = url != null && url.Trim ().Length > 0;
				setHyperlinkStyle (label, isHyperlink);
			}
		}

		protected virtual void setHyperlinkStyle (ITextShape label, bool isHyperlink)
		{
			if (isHyperlink)
			{
				label.Style.ForegroundColor = Color.Blue;
				label.Style.fixState (StyleStates.HYPERLINK);
			}
			else
			{
				label.Style.cancelState (StyleStates.HYPERLINK);
			}
		}

		protected virtual void setRequirementStyle ()
		{
			ITextShape label = findLabelByPropName ("@label");
			if (label != null)
			{
				string url = ElementEntity.getPropertyValue ("@__req");
				// Only a non-blank "@__req" value marks the element as a requirement.
				bool isReq = url != null && url.Trim ().Length > 0;
				setRequirementStyle (label, isReq);
			}
		}

		protected virtual void setRequirementStyle (ITextShape label, bool isRequirement)
		{
			if (isRequirement)
			{
				// This is applied after the hyperlink style in updateView, so a label that is both
				// a hyperlink and a requirement ends up green.
				label.Style.ForegroundColor = Color.Green;
				label.Style.fixState (StyleStates.REQUIREMENT);
			}
			else
			{
				label.Style.cancelState (StyleStates.REQUIREMENT);
			}
		}

		protected virtual string getLinkStereotypeText ()
		{
			string ret = getStereotypeValue ();
			
			if (StereotypeConverter != null && ret != null)
			{
				ret = StereotypeConverter.ConvertToDisplayValue (ret);
			}
			return ShapeInplace.InplaceUtils.addBrackets (ret, "<<>>");
		}

		protected virtual string getStereotypeValue ()
		{
			return ShapeInplace.InplaceUtils.getMultiPropertyValue (
				ElementEntity, "@stereotype", StereotypeConverter);
		}

		public override ICollection GetLabelsInfos ()
		{
			ArrayList ret = new ArrayList ();
			ret.AddRange (base.GetLabelsInfos ());

			ReferenceEnumeration propertyElements =
				ElementReference.propertyReferences ();

			while (propertyElements.hasMoreElements ())
			{
				Reference reference = propertyElements.next ();
				IDiagramElement diagramElement = Diagram.getDiagramElement (
					reference.getUniqueName ().getID());

				if (diagramElement != null)
				{
					LinkPropertySatelliteShape satellite = diagramElement as LinkPropertySatelliteShape;

					// The cast assumes every diagram element found for a property reference is a
					// LinkPropertySatelliteShape. Any other type yields null here.
					ret.Add (new LinkLabelInfo (satellite, satellite.PositionPrescription));
				}
			}

			return ret;
		}

		protected void attachLabel (string propertyName)
		{
			attachLabel (propertyName, ElementEntity.getPropertyValue (propertyName));
		}
		
		/// <summary>
		/// Stereotype property manager (convert the list string to an diagram
		/// )
		/// </summary>
		protected static IPropertyValueConverter StereotypeConverter
		{
			get
			{
				if ( null == ourConverter )
				{
					// The converter is looked up once and cached in a static field that all links
					// share.
					ourConverter = PropertyManagerAccess.PropertyManager.GetEditor ("$editor.link_stereotype").Converter;
				}
				return ourConverter;
			}
		}

		#region line and decoration methods

		/// <summary>
		/// Set the color of the line.
		/// </summary>
		/// <param name="color"></param>
		protected void setLineColor (Color color)
		{
			Style.ForegroundColor = color;
		}

		/// <summary>
		/// Set the start decoration, the port is automatically set to 
		/// be unicast (default).
		/// </summary>
		/// <param name="decor">The decoration name.</param>
		protected void setOldStyleStartDecoration (string decor)
		{
			LinkStyle.setOldStyleStartDecoration (decor);
		}

		/// <summary>
		/// Set the end decoration, the port is automatically set to 
		/// be unicast (default).
		/// </summary>
		/// <param name="decor">The decoration name.</param>
		protected void setOldStyleEndDecoration (string decor)
		{
			LinkStyle.setOldStyleEndDecoration (decor);
		}

		/// <summary>
		/// Set the start decoration. Use name as the constant fields defined in StyleFactory.
		/// </summary>
		protected void setStartDecoration (string decor)
		{
			LinkStyle.setStartDecoration (decor);
		}

		/// <summary>
		/// Set the end decoration. Use name as the constant fields defined in StyleFactory.
		/// </summary>
		protected void setEndDecoration (string decor)
		{
			LinkStyle.setEndDecoration (decor);
		}

		#endregion   //line and decoration methods    
        #endregion

        public virtual Size SourceBoxSize {
           get { return Size.Empty; }
        }

        public virtual Point SourceBoxLocation {
            set { }
        }

        public virtual Size DestinationBoxSize {
            get { return Size.Empty; }
        }

        public virtual Point DestinationBoxLocation {
            set { }
        }
        
        #region SatelliteProperties
        /// <summary>
        /// Utility class for the stereotype satellites of a link shape. 
        /// </summary>
        public class StereotypeSatellitePropertyProvider : ISatellitePropertyProvider
        {
            #region constructor
            private static StereotypeSatellitePropertyProvider ourInstance = null;

            private StereotypeSatellitePropertyProvider()
            {
            }
            #endregion

            #region ISatellitePropertyProvider Members

            /// <summary>
            /// Retrieve the desired property value of this IDiagramElement as a
            /// string.
            /// </summary>
            /// <param name="diagel">The IDiagramElement which properties are
            /// to be returned.</param>
            /// <param name="propertyName">The name of the desired property.</param>
            /// <returns>The desired property value as a string, or null if the
            /// value of the desired property is null.</returns>
            public string GetValue(IDiagramElement diagel, string propertyName)
            {
                return ShapeInplace.InplaceUtils.addBrackets(
                    diagel.ElementReference.getPropertyValue("@stereotype"), "<<>>");
            }

            public static StereotypeSatellitePropertyProvider Instance
            {
                get
                {
                    if (ourInstance == null)
                    {
                        ourInstance = new StereotypeSatellitePropertyProvider();
                    }
                    return ourInstance;
                }
            }

            #endregion
        }
        #endregion //SatelliteProperties

        #region Private field

        private ElementChanged myViewChanged;
        private ElementChanged mySelectionChanged;

        private Reference myReference;

		private IDiagramElement myParent;
	
        // graphic element
	    private bool mySelected = false;
        private bool myHidden = false;
		
        private static IPropertyValueConverter ourConverter = null;       
        
        // handles
        private ArrayList myHandles;
        #endregion

        #region member
        public static Pen LABEL_SELECTION_PEN;
        #endregion
    }
}
