/*
 * Handles in-place editing of a component's name label. It reads the current text straight from
 * the label shape and hands edited text to ComponentTranslator, which splits it into stereotype,
 * name and type.
 */
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
using Elrevia.Together.Diagram.Basics.Diagram;

using Elrevia.Together.OpenAPI3.Model.Elements;

using Elrevia.Together.DrawingSurface.Shapes.Node;

namespace Elrevia.Together.UMLDiagrams1x.DiagramComponent.Shapes
{
    public class ComponentInplace : PropertyShapeInplace
    {
        #region constructors
        public ComponentInplace(IDiagramElement diagel, TextShape shape)
            : base(diagel, shape, null)
        {
        }
        #endregion

        #region overridden methods
        public override void OnEditFinished(string newValue)
        {
            string oldValue = this.Text;
            // Parses only when the text changed or the label was empty, so confirming an unchanged
            // label writes nothing back.
            if (oldValue == null || oldValue.Length == 0 || !oldValue.Equals(newValue))
            {
                ComponentTranslator.parseDisplayString(newValue, this.Reference);
            }
        }


        public override string Text
        {
            get
            {
                return ((TextShape)this.Shape).Text;
            }
        }
        #endregion
    }
}
