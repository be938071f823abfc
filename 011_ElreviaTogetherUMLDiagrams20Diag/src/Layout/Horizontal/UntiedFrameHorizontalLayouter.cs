/*
 * Assigns horizontal borders to nested frames in two passes. The constructor walks every frame
 * tree depth first and gives each frame a width. That width is at least 10, at least the title
 * width plus 10 when the frame draws a pentagon title, and at least each child's width plus 5. One
 * SimpleLayouter is recorded per frame after its children, so the list is in post-order, and the
 * widest top-level result becomes getWidth(). layout(x) replays that list backwards, so each
 * parent is placed before its children, at x plus 3 per nesting level.
 */
using System.Collections;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes.Link;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Horizontal
{
	internal class UntiedFrameHorizontalLayouter
	{
		private readonly int myWidth;
		private readonly IList mySimpleLayoutersReverseOrder = new ArrayList();

		internal UntiedFrameHorizontalLayouter( ICollection untiedFrames )
		{
			var maxWidth = 0;
			foreach( LMFrame frame in untiedFrames )
			{
				var width = processRecusivelyReturnWidth( frame, 0 );
				if( maxWidth < width )
				{
					maxWidth = width;
				}
			}
			myWidth = maxWidth;
		}

		private int processRecusivelyReturnWidth( LMFrame lmFrame, int xOffset )
		{
			var myWidth = 10;
			if( lmFrame is LMVisibleFrameWithPentagon )
			{
				var frameWithPentagon = (LMVisibleFrameWithPentagon)lmFrame;
				var frameTitleWidth = frameWithPentagon.getTitlePreferredSize().Width + 10;
				if( frameTitleWidth > myWidth )
				{
					myWidth = frameTitleWidth;
				}
			}
			var childsChild = lmFrame.getChildList();
			foreach( LMFrame childFrame in childsChild )
			{
				// Each level is shifted right by 3 and padded by 5: a child 20 wide sits at offset
				// 3 and makes its parent at least 25.
				var frameWidth = processRecusivelyReturnWidth( childFrame, xOffset + 3 ) + 5;
				if( myWidth < frameWidth )
				{
					myWidth = frameWidth;
				}
			}

			var simpleLayouter = new SimpleLayouter( myWidth, xOffset, lmFrame );
			mySimpleLayoutersReverseOrder.Add( simpleLayouter );

			return myWidth;
		}

		internal int getWidth()
		{
			return myWidth;
		}

		internal void layout( int x )
		{
			for( var i=mySimpleLayoutersReverseOrder.Count -1; i >= 0; i-- )
			{
				var simpleLayouter = (SimpleLayouter)mySimpleLayoutersReverseOrder[i];
				simpleLayouter.layout( x );
			}
		}

		private class SimpleLayouter
		{
			private readonly int myWidth;
			private          int myOffset;
			private readonly LMFrame myLmFrame;

			internal SimpleLayouter( int width, int offset, LMFrame lmFrame )
			{
				myWidth  = width;
				myOffset = offset;
				myLmFrame = lmFrame;
			}

			internal void layout( int baseX )
			{
				var leftX = baseX + myOffset;
				myLmFrame.setLeftBorderPosByLayout( leftX );
				myLmFrame.setRightBorderPosByLayout( leftX + myWidth );
			}
		}
	}
}
