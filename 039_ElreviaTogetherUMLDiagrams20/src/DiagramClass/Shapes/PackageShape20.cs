/*
 * Builds the UML 2.0 package node. After the stereotype and name labels, it stacks four
 * compartments in the package's default container. It then maps element type strings to those
 * compartments through registerCompartment.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes.Link;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.Shapes;
using Elrevia.Together.UMLDiagrams20.DiagramCommon.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramClass.Shapes
{
    public class PackageShape20 : PackageShape
    {
        public PackageShape20(Reference reference, IDiagramElement parent) : base(reference, parent)
        {
        }

        /// <summary>
        /// Children go into DefaultContainer in call order: stereotype, name, diagrams, namespaces,
        /// classifiers, interfaces.
        /// </summary>
        protected override void constructShape()
        {
            ((IShapeContainer)DefaultContainer).add(StereotypeShape);
            ((IShapeContainer)DefaultContainer).add(NameLabelShape);

            var provider = ResourcesAccess.ResManager.CallerResourceProvider();
            
            // The diagram compartment is kept in the myDiagramBox field. Unlike the three
            // compartments below, it gets no action handle, so its header carries no add image.
            myDiagramBox = new CompartmentShape(this, "diagram_id");
            myDiagramBox.Header.Text = provider.GetString("PackageShape20.Diagrams");
            ((IShapeContainer)DefaultContainer).add(myDiagramBox);

            var namespaceBox = new CompartmentShape(this, "Package");
            namespaceBox.Header.Text = provider.GetString("PackageShape20.Namespaces");
            // Each of the other three compartments gets a handle that pairs an action id with the
            // same add image from CompartmentContainerTopShape.
            namespaceBox.setActionHandle("$create_package_20",CompartmentContainerTopShape.GetAddToCompImage());
            ((IShapeContainer)DefaultContainer).add(namespaceBox);

            var classBox = new CompartmentShape(this, "Class");
            classBox.Header.Text = provider.GetString("PackageShape20.Classifiers");
            classBox.setActionHandle("$create_class_20",CompartmentContainerTopShape.GetAddToCompImage());
            ((IShapeContainer)DefaultContainer).add(classBox);

            var interfaceBox = new CompartmentShape(this, "Interface");
            interfaceBox.Header.Text = provider.GetString("PackageShape20.Interfaces");
            interfaceBox.setActionHandle("$create_interface_20",CompartmentContainerTopShape.GetAddToCompImage());
            ((IShapeContainer)DefaultContainer).add(interfaceBox);

            registerCompartment(myDiagramBox, "diagram_id");
            // The Class compartment is registered under four type strings, so classes, association
            // classes, data types and enumerations all map to one compartment. The name given to
            // CompartmentShape and the registered key need not match.
            registerCompartment(classBox, "rc:design:Class20");
            registerCompartment(classBox, "rc:design:AssociationClass20");
            registerCompartment(classBox, "DataType");
            registerCompartment(classBox, "Enumeration");
            registerCompartment(interfaceBox, "rc:design:Interface20");
            registerCompartment(namespaceBox, "rc:design:Namespace20");
        }
    }
}
