namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model
{
	//---------------------
	//global structure

	using Elrevia.Together.DrawingSurface.Shapes.Node;
	using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes;
	using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;

	using Diagram = Elrevia.Together.Diagram.Basics.Diagram;
	//---------------------
	
	/// <summary>
	/// Since 6.0.
	/// </summary>
	internal class MessageLabelLayouter
	{
		/// <summary>
		/// 
		/// @since 6.0
		/// </summary>
		public static void layoutMessageLabelsVertically(Diagram.IDiagramLink messageDiagramLink, int yPos)
		{
			// these hard coded values are removed, since they are in utilities combined with the class
			// nodeshaperenderer, so work depends on the client ... either add it to the preferred size 
			// or remove it from the DrawingProperties.TEXT_MARGIN ...
			foreach (INodeShape container in messageDiagramLink.LinkShape.LabelShapes)
			{
				// Places each label directly above the arrow: its bottom edge sits at yPos. With a
				// height of 20 and yPos 200, Y becomes 180.
				int height = container.PreferredSize.Height;
				container.Y = yPos - height;
			}
		}

		/// <summary>
		/// @since 10.0
		/// </summary>
		public static void layoutMessageLabelsHorizontally(Diagram.IDiagramLink messageDiagramLink, int startXPos, int endXPos)
		{
			bool takesSpaceAsFunctionName = (messageDiagramLink is ReturnShape20);
			bool isFoundInvocation = InteractionModelHelper.IsFoundInvocation(messageDiagramLink.Source.ElementEntity);

			// For left-to-right arrows the labels flow rightwards from the start; otherwise they
			// end at the start point.
			if (startXPos <= endXPos)
			{
				int x = startXPos;
				if (takesSpaceAsFunctionName)
				{
					// Return shapes are shifted by 15 and found invocations by 7. The two shifts
					// add up, giving 22 when both apply.
					x += 15;
				}
				if (isFoundInvocation)
				{
					x += 7;
				}
				for (System.Collections.IEnumerator i = messageDiagramLink.LinkShape.LabelShapes.GetEnumerator(); i.MoveNext(); )
				{
					INodeShape container = (INodeShape)i.Current;
					int width = container.PreferredSize.Width;
					container.X = x;
					x += width;
				}
			}
			else
			{
				// This branch relies on LabelShapes being an ArrayList; any other collection gives
				// null here and fails on Count.
				System.Collections.ArrayList labelShapes = messageDiagramLink.LinkShape.LabelShapes as System.Collections.ArrayList;

				int[] widths = new int[labelShapes.Count];

				int totalWidth = 0;
				for (int i = 0; i < widths.Length; i++)
				{
					INodeShape container = (INodeShape) labelShapes[i];
					widths[i] = container.PreferredSize.Width;
					totalWidth += widths[i];
				}
				// The labels keep their order but end at startXPos. With widths 30 and 20 and
				// startXPos 100, they are placed at 50 and 80.
				int x = startXPos - totalWidth;
				if (takesSpaceAsFunctionName)
				{
					x -= 15;
				}
				if (isFoundInvocation)
				{
					x -= 7;
				}
				for (int i = 0; i < widths.Length; i++)
				{
					INodeShape container = (INodeShape) labelShapes[i];
					container.X = x;
					x += widths[i];
				}
			}
		}

	}//end of class

}//end of package
