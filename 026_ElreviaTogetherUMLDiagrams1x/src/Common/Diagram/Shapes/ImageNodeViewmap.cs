using System.Resources;
using System.Windows.Forms;

using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Figure;
using Elrevia.Together.DrawingSurface.Handles;

using Elrevia.Together.Diagram.Basics;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Util;

using Elrevia.Together.UMLDiagrams1x.Common.Actions;

namespace Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes {
	/// <summary> ImageNodeViewmap</summary>
	public class ImageNodeViewmap : MutableNodeViewmap {
		/*
		 * A map holding one to one relation between a model element and the corresponding Shape
		 *
		 * @return the new instance of the corresponding Shape
		 */
		protected override IDiagramElement createTopShape( Reference reference, IDiagramElement parent ) {
			// Each image node reference gets a new ImageNodeShape.
			return new ImageNodeShape( reference, parent );
		}//createTopShape

        /*
         * Called to resolve the shape view for a child to be added.
         *
         * @param parent the parent shape for which the view is resolved
         * @param reference the reference of the child to be added in view or not
         * @return the ShapeView of the child diagram element
         */
        public override string getChildShapeView( IDiagramElement parent, Reference reference ) {
            // Children are shown only inside a top-view image node; in any other view they get the
            // Nothing view and are hidden. The == compares string values because both operands are
            // strings.
            if( "Top" == parent.ShapeView )
                return "Top";
            return "Nothing";
        }//getChildShapeView

        /*
         * Called to add a child element to a parent
         * @param parent the parent where the child element should be added
         * @param child the added child element
         * @return true if element was added and false otherwise
         */
        public override bool addChildElement( IDiagramElement parent, IDiagramElement child ) {
            // The parent must be an ImageNodeShape; any other shape throws an
            // InvalidCastException.
            return ( (ImageNodeShape)parent ).addDiagramElement( child );
        }//addChildElement

        /*
         * Called to remove a child element from a parent
         * @param parent the parent from which the child element is removed
         * @param child the removed child element
         * @return true if element was removed and false otherwise
         */
        public override bool removeChildElement( IDiagramElement parent, IDiagramElement child ) {
            // The same cast applies on removal, so this viewmap only serves image node parents.
            return ( (ImageNodeShape)parent ).removeDiagramElement( child );
        }
    }//ImageNodeViewmap
}
