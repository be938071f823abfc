using System;
using System.Collections;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.ShapeLayout;
using Elrevia.Together.DrawingSurface.Handles;
using Elrevia.Together.Diagram;

namespace Elrevia.Together.Diagram.Shapes
{
    /// <summary>
    /// The CompartmentContainerTopShape is a base class with functionality for containing
    /// the CompartmentShapes.
    /// </summary>
    public abstract class CompartmentContainerTopShape : NamedTopShape, IDElementContainerSet, IShowChild
    {
		/// <summary>
		/// Mapps type of containing diagram elements to appropriate CompartmentShape.
		/// </summary>
        private Hashtable m_compartments = new Hashtable();

        /// <summary>
        /// Constructor for CompartmentContainerTopShape;
        /// </summary>
        public CompartmentContainerTopShape(int id, IDElement parent)
            : base(id, parent)
        {
        }

        /// <summary>
        /// Applies base to compartments if needed
        /// </summary>
        protected override void setBackgroundColor()
        {
            // The base colours are applied first, so this shape's Style already holds the values
            // copied into each compartment header.
            base.setBackgroundColor();

            foreach (CompartmentShape cs in this.getCompartments())
            {
                // Compartment headers share the caption background only in
                // "CaptionAndCompartments" mode. In any other mode the fixed background state is
                // released so headers use their own style.
                if (this.BackgroundAreaValue == "CaptionAndCompartments")
                {
                    cs.SuperHeader.Style.BackOpacity       = Style.BackOpacity;
                    cs.SuperHeader.Style.BackgroundColor   = Style.BackgroundColor;
                    cs.SuperHeader.Style.fixState(StyleStates.BACKGROUND);
                }
                else
                {
                    cs.SuperHeader.Style.cancelState(StyleStates.BACKGROUND);
                }
            }
        }

        /// <summary>
        /// Applies base to compartments if needed
        /// </summary>
        protected override void setGradientStyle()
        {
            base.setGradientStyle();
            
            // Gradient is copied to the headers only when it is on and the area mode covers
            // compartments. Otherwise any fixed gradient state is released.
            if (Style.GradientOn && this.BackgroundAreaValue == "CaptionAndCompartments")
            {
                foreach (CompartmentShape cs in this.getCompartments())
                {
                    cs.SuperHeader.Style.GradientOn        = true;
                    cs.SuperHeader.Style.GradientColor1    = Style.GradientColor1;
                    cs.SuperHeader.Style.GradientColor2    = Style.GradientColor2;
                    cs.SuperHeader.Style.GradientMode      = Style.GradientMode;
                    // Direction is flipped for headers unless the mode is vertical. For example, a
                    // forward horizontal gradient on the caption becomes non-forward on the
                    // headers.
                    cs.SuperHeader.Style.GradientForward   = !Style.GradientForward || Style.GradientMode==System.Drawing.Drawing2D.LinearGradientMode.Vertical;
                    cs.SuperHeader.Style.BackOpacity       = Style.BackOpacity;
                    cs.SuperHeader.Style.fixState(StyleStates.GRADIENT);
                }
            }
            else
            {
                foreach (CompartmentShape cs in this.getCompartments())
                {
                    cs.SuperHeader.Style.cancelState(StyleStates.GRADIENT);
                }
            }
        }

        /// <summary>
        /// Returns the offset of the IDElement where it is to be placed.
        /// </summary>
        /// <param name="de">The IDElement for which the offset is queried.</param>
        public override System.Drawing.Point getChildOffset(IDElement de)
        {
            // Point.Empty means the element kind has no compartment. CombinedContainerTopShape
            // relies on this to fall back to its inner content shape.
            System.Drawing.Point p = System.Drawing.Point.Empty;

            CompartmentShape CompartmentShape = this.getCompartment(de.Kind);
            // Static object.Equals is used as a null check.
            if (CompartmentShape.Equals(CompartmentShape, null) == false)
            {
                p = CompartmentShape.ContentContainer.getBounds().Location;
            }

            return p;
        }

        /// <summary>
        /// Adds a IDElement in the appropriate compartment.
        /// </summary>
        /// <param name="diagElem">IDElement to be added.</param>
        /// <param name="regId">string by which the elements identificator is to be used for addition.</param>
        public virtual bool addDiagramElement(IDElement diagElem, string regId)
        {
            bool result = false;

            // Returns false when regId has no compartment, which lets a subclass put the element
            // elsewhere.
            CompartmentShape CompartmentShape = this.getCompartment(regId);
            if (CompartmentShape.Equals(CompartmentShape, null) == false)
            {
                CompartmentShape.ContentContainer.add(diagElem);

                // An auto-visible compartment becomes visible as soon as it gets content.
                if (CompartmentShape.AutoVisible)
                {
                    CompartmentShape.Visible = true;
                }

                result = true;

                // the following ensures that selected children will work properly if parent shape resides in diagram fragment.
                diagElem.SelectionChanged += new ElementChanged(diagElem_SelectionChanged);
            }

            return result;
        }

        /// <summary>
        /// Event handler for child's selection changed event.
        /// </summary>
        /// <param name="de">Reference to the changed object.</param>
        private void diagElem_SelectionChanged(IDElement de)
        {
            // A change to any child's selection sets the selection of every compartment to match.
            this.selectChildren(de.Selected);
        }

        /// <summary>
        /// Removes a IDElement from the appropriate compartment.
        /// </summary>
        /// <param name="diagElem">IDElement to be removed.</param>
        public virtual bool removeDiagramElement(IDElement diagElem)
        {
            bool result = false;

            CompartmentShape CompartmentShape = null;
            // Lookup failures are ignored. The code then scans all compartments for the element,
            // which covers elements whose kind does not match their compartment.
            try
            {
                CompartmentShape = this.getCompartment(diagElem.Kind);
            }
            catch { }

            if (CompartmentShape.Equals(CompartmentShape, null) == true)
            {
                foreach (CompartmentShape cs in this.getCompartments())
                {
                    if (cs.ContentContainer.containsShape(diagElem))
                    {
                        CompartmentShape = cs;
                        break;
                    }
                }
            }

            if (CompartmentShape.Equals(CompartmentShape, null) == false)
            {
                result = CompartmentShape.ContentContainer.remove(diagElem);

                // Mirrors the add path: an auto-visible compartment hides again once it is empty.
                if (CompartmentShape.AutoVisible && CompartmentShape.ContentContainer.IsEmpty)
                {
                    CompartmentShape.Visible = false;
                }

                // Unsubscribing with a new delegate works because delegates to the same method on
                // the same target compare equal.
                diagElem.SelectionChanged -= new ElementChanged(diagElem_SelectionChanged);
            }

            return result;
        }

        /// <summary>
        /// Returns the possible Modifiers for this object.
        /// </summary>
        public override Modifiers PossibleModifiers
        {
            get
            {
                Modifiers result = Modifiers.None;

                if (this.getCompartments().Count > 0)
                {
                    // Expand and collapse are offered only when at least one compartment exists.
                    result = Modifiers.Expand | Modifiers.Collapse;
                }
                
                return result;
            }
        }

        /// <summary>
        /// Handles the supported modifications of this object.
        /// </summary>
        /// <param name="modifiers">The modifiers to be handled.</param>
        public override void modify(Modifiers modifiers)
        {
            this.willChange();

            foreach (CompartmentShape cs in this.getCompartments())
            {
                // Empty compartments are skipped, so they keep their current state. If both flags
                // are given, expand runs first and collapse second for each compartment.
                if ((modifiers & Modifiers.Expand) > 0 && (!cs.ContentContainer.IsEmpty))
                {
                    cs.expand();
                }
                if ((modifiers & Modifiers.Collapse) > 0 && (!cs.ContentContainer.IsEmpty))
                {
                    cs.collapse();
                }
            }
        }

        /// <summary>
        /// Ordering of the contained elements is not changed by this shape.
        /// </summary>
        public override void setContainerOrdered(IDElement oneOfContainedElements, bool value)
        {
        }

        /// <summary>
        /// Gets the CompartmentShape corresponding to diagram element kind.
        /// </summary>
        /// <param name="kind">The kind of IDElement for which the container to be gotten.</param>
        /// <returns>Returns CompartmentShape.</returns>
        protected virtual CompartmentShape getCompartment(string kind)
        {
            return m_compartments[kind] as CompartmentShape;
        }

        /// <summary>
        /// Adds a CompartmentShape to the compartment container.
        /// </summary>
        /// <param name="containerShape">The CompartmentShape to be added.</param>
        /// <param name="regId">The key in the hashtable for the given shape.</param>
        protected virtual void registerCompartment(CompartmentShape containerShape, string regId)
        {
            // A repeated regId replaces the table entry, but another layoutable container is still
            // registered.
            m_compartments[regId] = containerShape;

            this.registerDiagramElementContainer(new CompartmentLayoutableContainer(containerShape));
        }

        /// <summary>
        /// Gets the list of the containing containers.
        /// </summary>
        protected virtual ICollection getCompartments()
        {
            // Hashtable value order is not defined, so iteration over compartments has no fixed
            // order.
            return this.m_compartments.Values;
        }

        /// <summary>
        /// Gets the compartment container.
        /// </summary>
        protected Hashtable CompartmentTable
        {
            get 
            { 
                return m_compartments; 
            }
        }
        
        /// <summary>
        /// Updates the states of the compartements after loading, etc
        /// </summary>
        public override void updateView()
        {
            // Compartment states are restored before the base view update, so the update sees the
            // final visibility and expansion.
            updateCompartmentStates();

            base.updateView();
        }

        /// <summary>
        /// Maintains states of child shapes after loading, etc
        /// </summary>
        protected virtual void updateCompartmentStates() 
        {
            // In brief view the user size is dropped and every compartment is hidden.
            // Per-compartment state is then not reloaded.
            bool briefView = readBriefView();
            if(briefView)
            {
                this.UserSize = false;
                this.setToPreferredSize();
            }

            foreach (CompartmentShape cs in getCompartments()) 
            {
                if(!briefView)
                {
                    // A compartment stays hidden only if it is auto-visible and empty.
                    if(!cs.AutoVisible || !cs.ContentContainer.IsEmpty) 
                        cs.Visible = true;

                    processCompartment(cs);
                }
                else
                    cs.Visible = false;
            }
        }

        /// <summary>
        /// Gets the flag from the appropriate language depending on which 
        /// the flag of how the header of the shape is displayed - fully or briefly.
        /// </summary>
        /// <returns>Returns true if briefView rarameter is set to true, false otherwise.</returns>
        protected virtual bool readBriefView()
        {
            return false;
        }

        /// <summary>
        /// Template method for specific things to be done on CompartmentShape.
        /// </summary>
        /// <param name="shape">The shape to be processed.</param>
        protected virtual void processCompartment(CompartmentShape shape)
        {
            shape.ReloadState();
        }
        
        /// <summary>
        /// Returns the comparator for the given compartment; none by default.
        /// </summary>
        /// <param name="shape">The shape to be processed.</param>
        /// <returns>Returns the comparator to use in the table view.</returns>
        protected virtual System.Collections.IComparer getCompartmentComparer(CompartmentShape shape)
        {
            return null;
        }

        /// <summary>
        /// return IComparer for the CompartmentShape specified if any
        /// </summary>
        protected System.Collections.IComparer getOrderingComparer(CompartmentShape shape) 
        {
            return null;
        }
        
        protected override void OnSelected(bool selected)
        {
            // Children are selected before the base selection handling runs.
            this.selectChildren(selected);

            base.OnSelected(selected);
        }

        private void selectChildren(bool selected)
        {
            foreach(CompartmentShape compartment in this.getCompartments())
            {
                compartment.Selected = selected;
            }
        }
        
        public void ensureChildShown(IDElement child)
        {
            CompartmentShape pCompartment = this.getCompartment(child.Kind);
            if(pCompartment != null)
                pCompartment.ensureShapeShown(child);
        }

        /// <summary>
        /// Layoutable container wrapping the content of a compartment.
        /// </summary>
        public class CompartmentLayoutableContainer : LayoutableDiagramElementContainer
        {
            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="containerShape">Reference to the containing shape shape.</param>
            public CompartmentLayoutableContainer(CompartmentShape containerShape) : 
              base(containerShape, containerShape.ContentContainer)
            {
            }

            /// <summary>
            /// This does nothing, so compartment children are never reordered to the front.
            /// </summary>
            public override void moveElementToFront(IDElement diagel)
            {
            }
        }
    }
}
