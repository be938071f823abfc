using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Handles;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Node;

namespace Elrevia.Together.Diagram.Shapes 
{
    /// <summary>
    /// CompartmentShape is a class whose objects are to be added to a containing shape to represent
    /// elements in the containing shape as a whole or in part. 
    /// Adding diagram elements to this shape also changes the model if they weren't added to the model before.
    /// These are such core classes as Attribute, PrimitiveOperation or Parameters.
    /// </summary>
    public class CompartmentShape : ExpandableShape 
    {
        IDElement m_diagElem; //Each CommpartmentShape represents a collection of certain DiagramElements
        String m_Name;
        
        /// <summary>
        /// Expansion is refused until ReloadState has run once. See canBeExpanded.
        /// </summary>
        bool m_states_loaded;
        /// <summary>
        /// True when the compartment is shown collapsed. This mirrors the persisted state.
        /// </summary>
        bool m_brief_layout;
        /// <summary>
        /// Change flags stay set until clearContainerStates is called.
        /// </summary>
        bool m_child_added;
        bool m_child_changed;
        bool m_child_removed;

        public CompartmentShape (IDElement diagel) : this (diagel, true, true, false) {}
        public CompartmentShape (IDElement diagel, bool mbAsLine) : this (diagel, true, mbAsLine, false) {}
        public CompartmentShape (IDElement diagel, bool mbAsLine, bool emptyLine) : 
            this (diagel, true, mbAsLine, emptyLine) {}
        
        public CompartmentShape (IDElement diagel, bool pUseScroll, bool mbAsLine, bool emptyLine) : 
            base(pUseScroll, mbAsLine, emptyLine) 
        {
            m_diagElem = diagel;

            Header.Style = Elrevia.Together.DrawingSurface.Shapes.StyleFactory.Instance.createCompartmentStyle();
            // The header line style is taken from the represented element's style, so the element
            // must not be null here.
            Header.LineStyle = m_diagElem.Style;

            ContentContainer.ContainerChanged += new ContainerEventHandler(OnContainerChanged);
        }
        
        /// <summary>
        /// When a CompartmentShape is disposed (note that this shape isn't a core shape and
        /// dispose has no impact on the model elements), the reference to the diagram element is nulled.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            // Cleared after the base dispose, so Parent returns null from then on.
            m_diagElem = null;
        }

        public override void expand ()
        {//here it only wraps base implementation which can be overriden
            base.expand ();
            // Persists only when the collapsed state actually changed. The state is read after the
            // base call has applied the change.
            saveStateOnDisplayChanged();
        }
        
        public override void collapse ()
        {
            base.collapse ();
            saveStateOnDisplayChanged();
        }

        /// <summary>
        /// Convenience method which listens to shape's container changes ans exposes
        /// corresponding group of flags derived from the previously occurred changes.
        /// </summary>
        /// <param name="type">The type of the container event</param>
        /// <param name="container">The container</param>
        /// <param name="shape">The shape contained.</param>
        protected void OnContainerChanged (ContainerEventType type, IShapeContainer container, IShape shape)
        {
            switch  (type) 
            {
                case ContainerEventType.CET_CHILD_ADDED:
                    m_child_added   = true;
                    if( shape is IDElement )
                        ((IDElement)shape).ViewChanged += new ElementChanged(OnChildViewChanged);
                    break;
                case ContainerEventType.CET_CHILD_REMOVED: 
                    m_child_removed = true;
                    break;                
                default:
                    // do nothing
                    break;
            }
        }
        
        /// <summary>
        /// Template method for determining if this shape can be expanded.
        /// This also includes sharing the state with the annotation types.
        /// </summary>
        /// <returns>Returns the flag of readiness of this shape</returns>
        protected override bool canBeExpanded()
        {
            return m_states_loaded;
        }
        
        /// <summary>
        /// Listens to this shape's children's changes.
        /// </summary>
        /// <param name="child">The child whase changes are listened to.</param>
        protected void OnChildViewChanged(IDElement child)
        {
            m_child_changed = true;
        }

        /// <summary>
        /// Just to place the code following expansions/collapsions.
        /// </summary>
        private void saveStateOnDisplayChanged() 
        {
            // The stored state is "collapsed", the inverse of Expanded.
            bool currentState = !Expanded;
            if (currentState != m_brief_layout) 
            {
                m_brief_layout = currentState;
                saveState(currentState);
            }
        }

        /// <summary>
        /// this SHOULD BE OVERRIDED to save the state in the appropriate language specific way.
        /// Note that the state for each compartment is persistent.
        /// Not overriding this method lost the expansion state after reload. 
        /// </summary>
        protected virtual void saveState(bool state) {}

        /// <summary>
        /// Again should be extended to set the state corresponding to the used language.
        /// </summary>
        /// <returns>Gets the flag which indicates how should the shape stay be expanded or collapsed.</returns>
        protected virtual bool readState() 
        {
            return false;
        }
        
        /// <summary>
        /// States of the shape are loaded _after_ it's initialization, because while non-flat model 
        /// reading, getElementById service's been added after shape's construction.
        /// Change states may be called either by updateView() or later on, when expand() (called by Diagram.setElements) 
        /// recovers view from the bottom of VIEW Queue (long after update has been cheked).
        /// Setting m_states_loaded to true is also here because of default implementation which is available 
        /// even in L-class but not supported, so we should remain our behaviour: (state not loaded)==default, not applicable
        /// </summary>
        public void ReloadState()
        {
            // The read state drives both AutoExpand and the actual expansion. base.expand and
            // base.collapse are used so that reading the state does not save it straight back.
            m_brief_layout = readState();
            AutoExpand = !m_brief_layout;
            
            if (this.Expanded == true)
            {
                if( m_brief_layout == true)
                    base.collapse();
            }
            else if (AutoExpand == true && !ContentContainer.IsEmpty)
                base.expand();
            
            m_states_loaded = true;
        }


        public void clearContainerStates()
        {
            m_child_added   = false;
            m_child_removed = false;
            m_child_changed = false;
        }

        public bool ChildAdded
        {
            get {return m_child_added;}
        }

        public bool ChildRemoved
        {
            get {return m_child_removed;}
        }

        public bool ChildChanged
        {
            get {return m_child_changed;}
        }

        /// <summary>
        /// Represents name of the CompartmentShape. Gets or sets the Name (string) of this CompartmentShape.
        /// </summary>
        public string Name 
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        /// <summary>
        /// Sets the action handle for this shape.
        /// </summary>
        /// <param name="image">The image to be used.</param>
        public void setActionHandle (System.Drawing.Image image) 
        {
            Header.RightHandle = new ActionHandle(Header, this, image);
            
            ((TextShape)Header).RightTextMargin = 14;
        }

        /// <summary>
        /// Gets the reference to the represented by this shape diagram element.
        /// </summary>
        protected internal IDElement Parent
        {
            get { return m_diagElem; }
        }

        /// <summary>
        /// Template method for handles of derived shapes.
        /// </summary>
        /// <param name="value"></param>
        protected override void setSelected(bool value) 
        {
            // Only enables or disables handles; it does not call the base selection logic.
            System.Collections.ArrayList handles = new System.Collections.ArrayList();
            addHandles (handles);
            //set the Enabled state of each handle according to selection state
            foreach (IHandle h in handles)
                h.Enabled = value;
        }

        /// <summary>
        /// This property is introduced to distinguish the readonly and modifiable compartment shapes
        /// in the model so that it was possible to make actions differentiate according to the result.
        /// </summary>
        protected virtual bool IsReadonly
        {
            get {return false;}
        }

        /// <summary>
        /// Template method which determines the behaviour of this compartment.
        /// Main task - differentiation between the named and generic objects.
        /// </summary>
        protected virtual void OnActionHandle() {}

        private class ActionHandle : AbstractHandle 
        {
            private CompartmentShape m_this;
            private System.Drawing.Image m_image;
            
            public ActionHandle (ExpandableHeader owner, CompartmentShape compartmentShape, 
                                 System.Drawing.Image image) 
                : base(owner)
            {
                m_this   = compartmentShape;
                m_image  = image;

                this.Cursor = System.Windows.Forms.Cursors.Hand;
                Visible = true;       
            }
            
            /// <summary>
            /// fixed size: 16X16
            /// </summary>
            public override System.Drawing.Rectangle DisplayBox 
            {
                get 
                {
                    Rectangle rect = Owner.DisplayBox;
                    Size size = new Size ( 16, 16 );
                    Point l = rect.Location;

                    // A 16 by 16 box at the right edge of the owner, centred vertically. For
                    // example, owner (10,20,100,30) gives (94,25,16,16).
                    return new Rectangle(l.X + rect.Width - size.Width, rect.Location.Y + (rect.Height-size.Height)/2, 
                            size.Width, size.Height);                    
                }
            }

            public override void paint (IDrawingGraphics g)
            {
                System.Drawing.RectangleF box = DisplayBox; 
                g.DrawImage(m_image, box.X, box.Y, box.Width, box.Height);
            }

            public override void MouseUp(MouseEventArgs evt)
            {
                base.MouseUp(evt);

                m_this.OnActionHandle();
            }


            public override bool Visible
            {
                get 
                {
                    // A read-only compartment hides and disables its handle whatever was set. The
                    // element argument is ignored.
                    return base.Visible && !this.isReadonly(m_this.Parent);
                }

                set
                {
                    base.Visible = value;
                }
            }

            public override bool Enabled
            {
                get
                {
                    return base.Enabled && !isReadonly(m_this.Parent);
                }

                set
                {
                    base.Enabled = value;
                }
            }

            private bool isReadonly(IDElement element)
            {
                return m_this.IsReadonly;
            }
        }
    }
}
