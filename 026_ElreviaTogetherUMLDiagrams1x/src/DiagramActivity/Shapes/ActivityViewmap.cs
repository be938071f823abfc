/*
 * Builds the drawn shapes for Activity and Decision elements. ActivityViewmap creates an
 * ActivityShape as the top shape and routes child add and remove calls through it. The shape sets
 * up hidden, auto-visible Internal Transition and Deferred Event compartments, draws an
 * ArcRectFigure and takes its label text from $name. DecisionViewmap only supplies a
 * DecisionShape.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.UMLDiagrams1x.DiagramActivity.Shapes
{
    public class ActivityViewmap : MutableNodeViewmap
    {
        public ActivityViewmap() : base() {
        }

        protected override IDiagramElement createTopShape(Reference reference, IDiagramElement parent)
        {
            return new ActivityShape(reference, parent);
        }

        /// <summary>
        /// The cast throws InvalidCastException if parent is not an ActivityShape; the result is
        /// whatever the shape's addDiagramElement returns.
        /// </summary>
        public override bool addChildElement(IDiagramElement parent, IDiagramElement child)
        {
            return ((ActivityShape) parent).addDiagramElement(child);
        }

        public override bool removeChildElement(IDiagramElement parent, IDiagramElement child)
        {
            return ((ActivityShape) parent).removeDiagramElement(child);
        }
    }

    public class ActivityShape : CompartmentContainerTopShape
    {
        public ActivityShape(Reference reference, IDiagramElement parent) 
            : base(reference, parent)
        {
            // Each compartment starts hidden with AutoVisible set, and gets a "$create_..." action
            // handle using the shared add-to-compartment image.
            CompartmentShape internalTransitionShape= new CompartmentShape(this, "Internal Transition", true);
            internalTransitionShape.Header.Text = ResourcesAccess.ResManager.CallerResourceProvider().GetString("ActivityShape.InternalTransitions");
            internalTransitionShape.Visible = false;
            internalTransitionShape.AutoVisible = true;
            internalTransitionShape.setActionHandle("$create_internal_transition", CompartmentContainerTopShape.GetAddToCompImage()); 
            CompartmentShape deferredEventShape = new CompartmentShape(this, "Deferred Event", true);
            deferredEventShape.Header.Text = ResourcesAccess.ResManager.CallerResourceProvider().GetString("ActivityShape.DeferredEvents");
            deferredEventShape.Visible = false;
            deferredEventShape.AutoVisible = true;
            deferredEventShape.setActionHandle("$create_deferred_event", CompartmentContainerTopShape.GetAddToCompImage());
            // Stereotype, name label and the two compartments are added to DefaultContainer in
            // this order.
            DefaultContainer.add(base.StereotypeShape);
            DefaultContainer.add(base.NameLabelShape);
            DefaultContainer.add(internalTransitionShape);
            DefaultContainer.add(deferredEventShape);
            // Compartments are registered under "Internal Transition" and "Deferred Event", the
            // two child kinds ActivityData allows.
            registerCompartment(internalTransitionShape, "Internal Transition");
            registerCompartment(deferredEventShape, "Deferred Event");
        }

        protected override Elrevia.Together.DrawingSurface.Shapes.Figure.AbstractFigure createFigure()
        {
            return new Elrevia.Together.DrawingSurface.Shapes.Figure.ArcRectFigure();
        }
        
        protected override string resolveNameLabelText()
        {
            // The cast assumes ElementEntity is a PropertyMap; otherwise it throws
            // InvalidCastException at run time.
            return ((PropertyMap)ElementEntity).getPropertyValue("$name");
        }
    }

    public class DecisionViewmap : MutableNodeViewmap 
    {
        /// <summary>Used to put Decision construction process under control</summary>
        public DecisionViewmap() : base() {
        }

        /// <summary>
        /// There is no addChildElement or removeChildElement override here, unlike ActivityViewmap,
        /// so child handling is whatever MutableNodeViewmap provides.
        /// </summary>
        protected override IDiagramElement createTopShape(Reference reference, IDiagramElement parent)
        {
            return new DecisionShape(reference, parent);
        }
    }
}
