using System.Resources;
using System.Windows.Forms;

using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;

using Elrevia.Together.DrawingSurface;

using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;

namespace Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes {
	/// <summary> ImageLinkViewmap</summary>
	public class ImageLinkViewmap : LinkViewmap {
		/*
		 * A map holding one to one relation between a model element and the corresponding Shape
		 *
		 * @return the new instance of the corresponding Shape
		 */
		protected override IDiagramElement createShape( Reference reference, IDiagramElement parent,
			IDiagramElement source, IDiagramElement dest ) {
			// Each image link reference maps to exactly one new ImageLinkShape between the given
			// ends.
			return new ImageLinkShape( reference, parent, source, dest );
		}//createShape
	}//ImageLinkViewmap
}
