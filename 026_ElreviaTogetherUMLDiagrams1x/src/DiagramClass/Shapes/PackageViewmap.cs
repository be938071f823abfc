/*
 * Viewmap for package elements, visible only inside its assembly. It makes a PackageShape at top
 * level and an InnerPackageShape when nested.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Shapes {
	/* This class defines the viewmap of a package element. */
	internal class PackageViewmap : MutableNodeViewmap {

		public PackageViewmap(): base() {
		}

		/// <summary>
		/// Add and remove are delegated to the parent PackageShape. A parent of any other type
		/// makes the cast throw InvalidCastException.
		/// </summary>
		public override bool addChildElement(IDiagramElement parent, IDiagramElement child) {
			return ((PackageShape) parent).addDiagramElement(child);
		}

		public override bool removeChildElement(IDiagramElement parent, IDiagramElement child) {
			return ((PackageShape) parent).removeDiagramElement(child);
		}

		protected override IDiagramElement createTopShape(Reference reference, IDiagramElement parent) {
			return new PackageShape(reference, parent);
		}
		protected override IDiagramElement createInnerShape(Reference reference, IDiagramElement parent) {
			return new InnerPackageShape(reference, parent);
			
		}
	}
}
