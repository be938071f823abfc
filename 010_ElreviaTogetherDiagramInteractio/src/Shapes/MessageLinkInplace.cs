/*
 * Links a message link's label to in-place editing. The text shown comes from
 * MessageLinkTranslator's display string for the link's reference, and the finished edit goes back
 * to the translator to be parsed and applied.
 */
using System;

using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;

using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DiagramInteraction.Shapes
{
	internal class MessageLinkInplace : PropertyShapeInplace
	{
		public MessageLinkInplace(IDiagramElement diagel, INodeShape shape)
			: base(diagel, shape, null)
		{}
		
		public MessageLinkInplace(IDiagramElement diagel)
			: base(diagel, (INodeShape) null, null)
		{}
		
		public override void OnEditFinished(String newValue)
		{
			String oldValue = Text;
			// An empty current text always leads to a parse. A non-empty text that the user left
			// unchanged is dropped, so no command runs.
			if (oldValue == null || oldValue.Length == 0 || !oldValue.Equals(newValue))
			{
				MessageLinkTranslator.parseDisplayString1(newValue, Reference);
			}
			
		}
        
		public override String Text
		{
			get
			{ return MessageLinkTranslator.getInplaceString(Reference); }
		}
	}
}
