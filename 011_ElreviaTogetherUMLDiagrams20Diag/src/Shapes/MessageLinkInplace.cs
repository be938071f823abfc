using System;

using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Node;

using Elrevia.Together.OpenAPI3.Commands;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes
{
  ///
  /// Represents inplace editing of the messages
  ///
	internal class MessageLinkInplace : PropertyShapeInplace
	{
    public MessageLinkInplace(IDiagramElement diagel, INodeShape shape)
      :base(diagel, shape, null)
    {
    }

    /// <summary>
    /// Sets the new input string from inplace.
    /// </summary>
    /// <param name="newValue"></param>
	  public override void OnEditFinished(String newValue)
    {
      string oldValue = Text;
      // The value is parsed when it changed or when the old text was empty.
      if( oldValue == null || oldValue.Length == 0 || !oldValue.Equals(newValue))
      {
        // The edited text is parsed back into message properties rather than stored as-is.
        MessageLinkInplaceHelper.Instance.ParseInputString1(newValue, Element.ElementReference);
      }
    }

    /// <summary>
    /// Returns the text form the shape
    /// </summary>
  	public override string Text
	  { 
		  get
		  {
			  return ((ITextShape)Shape).Text;
		  }
	  }
	}
}
