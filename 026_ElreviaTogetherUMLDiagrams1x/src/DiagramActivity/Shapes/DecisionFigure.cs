/*
 * Draws a decision node as a diamond whose four corners are the midpoints of the edges of the
 * bounding rectangle, and supplies copies of the figure through the clone override.
 */
using System.Drawing;
using System.Windows.Forms;

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes.Figure;
using Elrevia.Together.DrawingSurface.Shapes;

using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram;

namespace Elrevia.Together.UMLDiagrams1x.DiagramActivity.Shapes
{
	public class DecisionFigure : AbstractFigure
	{
		/// <summary>
		/// Points go clockwise from top to right, bottom and left. For bounds Left 10, Top 20,
		/// Width 100, Height 60 they are (60,20), (110,50), (60,80), (10,50). Dividing by 2f keeps
		/// half pixels, so a width of 101 gives 50.5.
		/// </summary>
		private static PointF[] calcPoints( Rectangle bounds)
		{
			PointF[] points = new PointF[]
			{ new PointF( (bounds.Left + bounds.Width / 2f) ,bounds.Top),
				new PointF(bounds.Right, bounds.Top + bounds.Height / 2f) ,
				new PointF(bounds.Left + bounds.Width / 2f, bounds.Bottom),
				new PointF(bounds.Left, bounds.Top + bounds.Height / 2f) };
			return points;
		}

		protected override void fillPath(PathContainer pathContainer ,Rectangle bounds)
		{
			// The path is the four diamond corners and nothing else.
			pathContainer.addPoints(calcPoints(bounds));
		}

		protected override AbstractFigure cloneFigure()
		{
			// A new instance has no state to copy.
			return new DecisionFigure();
		}

	}
}
