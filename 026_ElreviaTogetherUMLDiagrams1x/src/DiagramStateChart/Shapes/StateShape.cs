/*
 * Draws a state as a rounded rectangle. Its default container holds, in this order: the
 * stereotype, the name, a collapsible explanation section, compartments for internal transitions
 * and deferred events, a separator and the content area. The explanation section stays hidden
 * until the element's "$explanation" property is non-empty, which is checked on each
 * doSpecificUpdate. An in-place request at a point inside that section returns a text-area editor
 * bound to the same property. Both compartments use the metaclass names "Internal Transition" and
 * "Deferred Event", the same ones StateViewmap maps to the "Inner" view.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramStateChart.Shapes
{
    using System.Collections.Specialized;
    using System.Drawing;
    using Elrevia.Together.Diagram.Basics.Diagram;
    using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
    using Elrevia.Together.DrawingSurface;
    using Elrevia.Together.DrawingSurface.Shapes;
    using Elrevia.Together.DrawingSurface.Shapes.Figure;
    using Elrevia.Together.DrawingSurface.Shapes.Node;
    using static Elrevia.Together.DrawingSurface.ShapeLayout.StackLayout;
    using Elrevia.Together.DrawingSurface.ShapeLayout;
    using Elrevia.Together.OpenAPI3.Model.Elements;
    using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
    using Elrevia.Together.OpenAPI3.Resources;

    public class StateShape : CombinedContainerTopShape
    {
        /// <summary>
        /// Text shape that holds the explanation. getLabelCollection also reports its Text.
        /// </summary>
        private MultiTextShape myExplanationShape;
        /// <summary>
        /// Collapsible section around the explanation. setExplanationText drives its Visible flag,
        /// and OnSelected drives its Selected flag.
        /// </summary>
        private ExpandableShape myExpandableShape;
        /// <summary>
        /// In-place editor for "$explanation". getShapeInplace returns it only when the base class
        /// finds no editor at the point.
        /// </summary>
        private IShapeInplace myExplInplace;

        public StateShape( Reference reference, IDiagramElement parent )
            : base( reference, parent )
        {
            this.myExplanationShape = new MultiTextShape();
            this.myExplanationShape.Style = StyleFactory.Instance.createMultiTextStyle();
            LineSeparatorShape separator = new LineSeparatorShape();

            IResProvider resource = ResourcesAccess.ResManager.CallerResourceProvider();

            // AutoExpand is off and Visible is false until setExplanationText finds a non-empty
            // explanation.
            this.myExpandableShape = new ExpandableShape( true, true );
            this.myExpandableShape.AutoExpand = false;
            this.myExpandableShape.Visible = false;
            this.myExpandableShape.Header.Style = StyleFactory.Instance.createExplanationStyle();
            this.myExpandableShape.Header.Text = resource.GetString( "StateShape.Explanation" );
            this.myExpandableShape.ContentContainer.add( this.myExplanationShape );

            // Each compartment starts hidden with AutoVisible on and gets an action handle for its
            // create command. The metaclass string here is the same one passed to
            // registerCompartment below.
            CompartmentShape internalTransitions = new CompartmentShape( this, "Internal Transition", true );
            internalTransitions.Header.Text = resource.GetString( "StateShape.InternalTransitions" );
            internalTransitions.Visible = false;
            internalTransitions.AutoVisible = true;
            internalTransitions.setActionHandle( "$create_internal_transition", GetAddToCompImage() );

            CompartmentShape deferredEvents = new CompartmentShape( this, "Deferred Event", true );
            deferredEvents.Header.Text = resource.GetString( "StateShape.DeferredEvents" );
            deferredEvents.Visible = false;
            deferredEvents.AutoVisible = true;
            deferredEvents.setActionHandle( "$create_deferred_event", GetAddToCompImage() );

            // These registrations use the same metaclass names that StateViewmap maps to the
            // "Inner" view.
            this.registerCompartment( internalTransitions, "Internal Transition" );
            this.registerCompartment( deferredEvents, "Deferred Event" );

            // Add to default container : stereotype
            this.DefaultContainer.add( base.StereotypeShape );
            // Add to default container : name
            this.DefaultContainer.add( base.NameLabelShape );
            // Add to default container : explanation
            this.DefaultContainer.add( this.myExpandableShape );
            // Add to default container : internal transitions
            this.DefaultContainer.add( internalTransitions );
            // Add to default container : deferred events
            this.DefaultContainer.add( deferredEvents );
            // Add to default container : separator
            this.DefaultContainer.add( separator );
            // Add to default container : content
            this.DefaultContainer.add( base.ContentShape, new Elrevia.Together.DrawingSurface.ShapeLayout.StackLayout.Constraints( Elrevia.Together.DrawingSurface.ShapeLayout.StackLayout.Constraints.USEEXTRASPACE ) );

            // The editor is built around the expandable section, and getShapeInplace hit-tests
            // that same section.
            this.myExplInplace = new Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace.PropertyShapeInplace( this, this.myExpandableShape, "TextArea", "$explanation" );
        }

        public override IShapeInplace getShapeInplace( System.Drawing.Point p )
        {
            // Editors found by the base class take precedence, and the explanation editor is only
            // a fallback.
            IShapeInplace retValue = base.getShapeInplace( p );

            if ( retValue == null )
            {
                // When the base finds nothing and the point lies outside the explanation section,
                // the method returns null.
                if ( this.myExpandableShape.containsPoint( p.X, p.Y, VisibleRequest.Painting ) )
                {
                    retValue = this.myExplInplace;
                }
            }


            return retValue;
        }

        protected override AbstractFigure createFigure()
        {
            // The corner arguments 10 and 10 give the state its rounded outline.
            return new RoundRectFigure( 10, 10 );
        }

        protected override void doSpecificUpdate()
        {
            // Each update runs setExplanationText, so changes to "$explanation" show or hide the
            // section.
            this.setExplanationText();
        }

        private void setExplanationText()
        {
            // Only null and the empty string hide the section. Unlike the isEmpty helpers in the
            // member shapes, whitespace-only text still shows it. Hiding the section leaves the
            // previous Text unchanged.
            string explanation = ( ( Element )ElementEntity ).getPropertyValue( "$explanation" );
            if ( explanation != null && explanation.Length != 0 )
            {
                this.myExpandableShape.Visible = true;
                this.myExplanationShape.Text = explanation;
            }
            else
                this.myExpandableShape.Visible = false;
        }

        public override StringCollection getLabelCollection()
        {
            // Adds whatever the explanation shape currently holds, including text left over from
            // before the section was hidden.
            StringCollection retValue = base.getLabelCollection();
            retValue.Add( this.myExplanationShape.Text );
            return retValue;
        }

        /// <summary>
        /// Keeps the explanation section's selection state the same as the state shape's.
        /// </summary>
        protected override void OnSelected( bool selected )
        {
            base.OnSelected( selected );
            this.myExpandableShape.Selected = selected;
        }
    }
}
