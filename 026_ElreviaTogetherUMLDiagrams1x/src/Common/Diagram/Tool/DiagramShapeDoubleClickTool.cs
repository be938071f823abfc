using System.Windows.Forms;

using Elrevia.Together.DrawingSurface.Tools;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.Common.Diagram.Tool
{
	/// <summary>
	/// Mouse handling tool the provides special handling for double click
	/// on the diagram shape of a diagram element (or their bases).
	/// </summary>  
	internal class DiagramShapeDoubleClickTool : BaseTool
	{
		/// <summary>
		/// Diagram element (or base) for which double click should be handled special.
		/// </summary>
		private IDiagramElement myDiagramElement;

		/// <summary>Constructor.</summary>
		internal DiagramShapeDoubleClickTool() : base()
		{
		}

		/// <summary>
		/// Sets the specified data to the tool for further initializations.
		/// </summary>
		/// <param name="data">data</param>
		public override void setData(params object[] data)
		{
			// Only the first item is used; an item that is not an IDiagramElement leaves the field
			// null.
			myDiagramElement = data[0] as IDiagramElement;
		}

		/// <summary>
		/// Sent when a mouse button is first pressed. Opens the diagram of the element entity
		/// unless it is the diagram that is already shown.
		/// </summary>
		/// <param name="evt">event</param>
		public override void MouseDown(MouseEventArgs evt)
		{
			// Reacts on any mouse down, and does nothing when the element is the diagram already
			// shown.
			if (!ReferenceEquals(myDiagramElement.ElementEntity, myDiagramElement.Diagram.DiagramReference))
			{
				// An entity that is not a ReferenceCollection is passed on as null.
				DiagramDrawingManagerAccess.Manager.openDiagram(myDiagramElement.ElementEntity as ReferenceCollection);
			}
		}
	}
}
