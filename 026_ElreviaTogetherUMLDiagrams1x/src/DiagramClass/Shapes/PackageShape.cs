/*
 * Draws a package as a tab-shaped node. Its body stacks a stereotype, the name and four titled
 * compartments for diagrams, nested packages, classes and interfaces. constructShape fills the
 * container and maps model categories to compartments with registerCompartment. getCompartment
 * sends diagram entities to the diagram box before the base lookup. Sorting differs by
 * compartment: diagrams keep the base comparer, and the others use the name and visibility
 * comparer.
 */
using System.Collections;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes.Figure;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.Figures;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Shapes {
	/* This class defines the shape of a package element. */
	public class PackageShape : CompartmentContainerTopShape {
		protected const string DIAGRAM_ID = "diagram_id"; // NOI18N

		/// <summary>
		/// Kept as a field because getCompartment and getCompartmentComparer both compare against
		/// it by identity.
		/// </summary>
		protected CompartmentShape myDiagramBox;

		public PackageShape(Reference reference, IDiagramElement parent) : base(reference, parent,
			"$editor.diagram_stereotype") { // NOI18N
			constructShape();
		}

		/// <summary>
		/// It is virtual and called from the constructor, so an override runs before the body of a
		/// subclass constructor.
		/// </summary>
		protected virtual void constructShape() {

			DefaultContainer.add(StereotypeShape);
			DefaultContainer.add(NameLabelShape);

			// All four compartment titles are read from this one resource provider.
			IResProvider resources = ResourcesAccess.ResManager.CallerResourceProvider();

			// Unlike the three compartments below, the diagram compartment gets no action handle.
			myDiagramBox = new CompartmentShape(this, DIAGRAM_ID);
			myDiagramBox.Header.Text = resources.GetString("PackageShape.Diagrams"); // NOI18N
			DefaultContainer.add(myDiagramBox);
			
			CompartmentShape namespaceBox = new CompartmentShape(this, "Package"); // NOI18N
			namespaceBox.Header.Text = resources.GetString("PackageShape.Namespaces"); // NOI18N
			namespaceBox.setActionHandle("$create_design_package", CompartmentContainerTopShape.GetAddToCompImage()); // NOI18N
			DefaultContainer.add(namespaceBox);
			
			CompartmentShape classBox = new CompartmentShape(this, "Class"); // NOI18N
			classBox.Header.Text = resources.GetString("PackageShape.Classes"); // NOI18N
			classBox.setActionHandle("$create_design_class", CompartmentContainerTopShape.GetAddToCompImage()); // NOI18N
			DefaultContainer.add(classBox);

			CompartmentShape interfaceBox = new CompartmentShape(this, "Interface"); // NOI18N
			interfaceBox.Header.Text = resources.GetString("PackageShape.Interfaces"); // NOI18N
			interfaceBox.setActionHandle("$create_design_interface", CompartmentContainerTopShape.GetAddToCompImage()); // NOI18N
			DefaultContainer.add(interfaceBox);

			// The diagram box is registered under DIAGRAM_ID, the same key its constructor
			// received. Each other box is registered under model category keys.
			registerCompartment(myDiagramBox, DIAGRAM_ID);
			registerCompartment(classBox, "rc:design:Class"); // NOI18N
			// Class and AssociationClass both map to classBox, so association classes are listed
			// together with classes.
			registerCompartment(classBox, "rc:design:AssociationClass"); // NOI18N
			registerCompartment(interfaceBox, "rc:design:Interface"); // NOI18N
			registerCompartment(namespaceBox, "rc:design:Namespace"); // NOI18N
		}

		/// <summary>
		/// Rounded corners are allowed. In rounded mode the figure is a RoundTabFigure built from x
		/// and y, and otherwise it is a plain TabFigure.
		/// </summary>
		protected override bool AllowRoundCorners {
			get {
				return true;
			}
		}
		protected override AbstractFigure createRoundCornerFigure(int x, int y) {
			return new RoundTabFigure(x, y);
		}
		protected override AbstractFigure createSquareCornerFigure() {
			return new TabFigure();
		}
		protected override CompartmentShape getCompartment(Reference reference) {
			string metaCategory = ((Element) reference.getEntity()).getMetaInfo().TheMetaCategory;
			// In C#, == on strings compares their values, so any entity whose meta category is
			// "Category_Diagram" goes to myDiagramBox.
			if("Category_Diagram" == metaCategory) { // NOI18N
				return myDiagramBox;
			}
			return base.getCompartment(reference);
		}
		protected override IComparer getCompartmentComparer(CompartmentShape shape) {
			// This is reference equality, so only the stored diagram box keeps the base comparer.
			if(shape == myDiagramBox) {
				return base.getCompartmentComparer(shape);
			}
			return base.getNameVisibilityComparer();
		}

		/// <summary>
		/// Shows the alias or qualified name, which is the same text
		/// InterfaceSatellitePropertyProvider returns.
		/// </summary>
		protected override string resolveNameLabelText() {
			return Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace.InplaceUtils.getAliasOrFQNameText(this);
		}
	}
}
