/*
 * Gives elements treated as bad a conspicuous red look and a fallback geometry. A node gets a red
 * background, is grown to at least 30 wide and 40 high, and reports its resulting width, ignoring
 * xPos. A link gets a red line and is redrawn as a vertical segment from y 10 to y 200 at xPos
 * plus 5, and always reports width 10.
 */
using System;
using System.Drawing;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.DrawingSurface.Shapes.Link;
using Color = System.Drawing.Color;
using int32 = System.Int32;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model
{
	internal abstract class LMBadElement
	{
		public abstract int32 layoutAndReturnWidth( int32 xPos );

		internal class Node : LMBadElement {
			internal Node( IDiagramNode diagramNode ) {
				myDiagramNode = diagramNode;
			}

			public override int32 layoutAndReturnWidth( int32 xPos ) {
				myDiagramNode.Style.BackgroundColor = Color.Red;
				myDiagramNode.Style.fixState( "LMBadElement" );
				if( myDiagramNode.Width < 30 ) {
					myDiagramNode.Width = 30;
				}
				if( myDiagramNode.Height < 40 ) {
					myDiagramNode.Height = 40;
				}
				return myDiagramNode.Width;
			}

			internal override IDiagramElement getDiagramElement()
			{
				return myDiagramNode;
			}

			private readonly IDiagramNode myDiagramNode;
		}

		internal class Link : LMBadElement {
			internal Link( IDiagramLink diagramLink ) {
				myDiagramLink = diagramLink;
			}

			public override int32 layoutAndReturnWidth( int32 xPos ) {
				myDiagramLink.Style.ForegroundColor = Color.Red;
				myDiagramLink.Style.fixState( "LMBadElement" );
				var linkShape = myDiagramLink.LinkShape;
				// For xPos 100 the points are (105, 10) and (105, 200), centred in the 10 units
				// the link reports.
				var points = new Point[] { new Point( xPos + 5, 10 ), new Point( xPos + 5, 200 ) };
				linkShape.setPoints( points );
				return 10;
			}

			internal override IDiagramElement getDiagramElement()
			{
				return myDiagramLink;
			}

			private readonly IDiagramLink myDiagramLink;
		}
		internal abstract IDiagramElement getDiagramElement();
	}
}
