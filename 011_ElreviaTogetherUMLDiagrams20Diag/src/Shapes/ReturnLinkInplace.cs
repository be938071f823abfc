/*
 * Edits the label of a reply message in place. The starting text is the label shape's current
 * text. Finished input is parsed by ReturnLinkInplaceHelper, which writes the attribute, name,
 * arguments, return value and reply_commentary in one undoable command.
 */
using System;
using System.Windows.Forms;

using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Commands;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.Diagram.Basics;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
using Elrevia.Together.DrawingSurface.Shapes.Link;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Figure;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.DrawingSurface.ShapeLayout;
using Elrevia.Together.DrawingSurface.Handles;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes
{
    //Inplace editor for the reply message label
    internal class ReturnLinkInplace : PropertyShapeInplace
    {
        public ReturnLinkInplace(IDiagramElement diagel, INodeShape shape)
            : base(diagel, shape, null)
        {}

        public override void OnEditFinished(String newValue)
        {
            string text = Text;
            // Input is parsed when the current text is null or empty, or differs from the new
            // value. Unchanged non-empty text leaves the model untouched.
            if (text == null || text.Length == 0 || !text.Equals(newValue))
            {
                ReturnLinkInplaceHelper.Instance.ParseInputString1(newValue, base.Element.ElementReference);
            }
        }

        public override string Text
        {
            get
            {
                // The shape passed to the constructor must implement ITextShape, or this cast
                // throws.
                return ((ITextShape)base.Shape).Text;
            }
        }
    }
}
