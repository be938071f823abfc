/*
 * Maps packages onto mutable node shapes. A top-level package gets a PackageShape and a nested one
 * gets an InnerPackageShape. Adding and removing children is handed to the parent PackageShape.
 */
using System.Windows.Forms.VisualStyles;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.Shapes;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DiagramClass.Diagram.Shapes
{
	public class PackageViewmap : MutableNodeViewmap
	{
		public override bool addChildElement(IDiagramElement parent, IDiagramElement child)
		{
			// The parent is cast without a check, so a parent that is not a PackageShape throws
			// InvalidCastException; the result is whatever addDiagramElement reports.
			return ((PackageShape)parent).addDiagramElement(child);
		}

		public override bool removeChildElement(IDiagramElement parent, IDiagramElement child)
		{
			// Uses the same unchecked cast as addChildElement and returns the result of
			// removeDiagramElement.
			return ((PackageShape)parent).removeDiagramElement(child);
		}

		protected override IDiagramElement createTopShape(Reference reference, IDiagramElement parent)
		{
			return new PackageShape(reference, parent);
		}

		protected override IDiagramElement createInnerShape(Reference reference, IDiagramElement parent)
		{
			return new InnerPackageShape(reference, parent);
		}
	}
}
