/*
 * Builds the diagram shape for a referenced element: a centered mark text, the stereotype, the
 * name label and a compartment area with a methods compartment and a properties compartment, with
 * the mark and headers read from resources. Compartment members are ordered by position when the
 * diagram option Diagram.PositionSort is true, otherwise by the base comparer.
 */
using System.Collections;
using System.Drawing;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.DiagramClass.Diagram.Comparers;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.Shapes;


namespace Elrevia.Together.LanguageSupport.Delphi.Diagram
{
    public class DispInterfaceShape : InterfaceShape
    {
        public DispInterfaceShape(Reference reference, IDiagramElement parent) : base(reference, parent, false)
        {
        }

        protected override void createRectangularShape()
        {
            //customize name label
            ((Shape) NameLabelShape).Style = new IfaceNameLabelStyle();

            IResProvider res = ResourcesAccess.ResManager.CallerResourceProvider();

            interfaceMark = new TextShape();
            interfaceMark.UsePreferredHeightAsMinimum = true;
            interfaceMark.Alignment = StringAlignment.Center;
            ((Shape) interfaceMark).Style = new SpecificMarkStyle();
            interfaceMark.Text = "<<" + res.GetString("DispInterface.Mark") + ">>";

            //create compartments shape
            CompartmentShape operationsCompartmentShape = new CompartmentShape(this, "Operation");
            ((TextShape) operationsCompartmentShape.Header).Text = res.GetString("DispInterface.Methods");
            CompartmentShape propertyCompartmentShape = new CompartmentShape(this, "Property");
            ((TextShape) propertyCompartmentShape.Header).Text = res.GetString("DispInterface.Properties");
            // Hidden at first with AutoVisible turned on, while the methods compartment keeps its
            // default visibility.
            propertyCompartmentShape.Visible = false;
            propertyCompartmentShape.AutoVisible = true;

            // Both compartments are placed in the compartments container before that container is
            // added to this shape below.
            CompartmentsShape.DefaultContainer.add(operationsCompartmentShape);
            CompartmentsShape.DefaultContainer.add(propertyCompartmentShape);

            //add shapes
            DefaultContainer.add(interfaceMark);
            DefaultContainer.add(StereotypeShape);
            DefaultContainer.add(NameLabelShape);
            DefaultContainer.add(CompartmentsShape);


            // The keys match the names given to the two CompartmentShape constructors, prefixed
            // with rc:.
            registerCompartment(operationsCompartmentShape, "rc:Operation");
            registerCompartment(propertyCompartmentShape, "rc:Property");
        }

        protected override IComparer getCompartmentComparer(CompartmentShape shape)
        {
            try
            {
                object value = Diagram.getOption("Diagram.PositionSort");
                // A missing option counts as false. A non-bool value makes the cast throw, and the
                // empty catch then falls through to the base comparer.
                bool po = (value != null) ? (bool) value : false;
                if (po)
                {
                    return PositionComparer.Instance;
                }
            }
            catch (System.Exception)
            {
            }
            return base.getCompartmentComparer(shape);
        }
    }
}
