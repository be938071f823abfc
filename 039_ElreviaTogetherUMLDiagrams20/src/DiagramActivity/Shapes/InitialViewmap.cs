/*
 * Builds the diagram shape for an initial node: every reference gets a new InitialShape under the
 * given parent.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams1x.DiagramStateChart.Shapes;

namespace Elrevia.Together.UMLDiagrams20.DiagramActivity.Shapes
{
    public class InitialViewmap : MutableNodeViewmap
    {

        #region Constructors

        public InitialViewmap() : base()
        {
        }

        #endregion

        #region Methods for creating the Diagram Element

        protected override IDiagramElement createTopShape(Reference reference, IDiagramElement parent)
        {
            return new InitialShape(reference, parent);
        }
        #endregion
    }
}
