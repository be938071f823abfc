/*
 * Defines a free-layout node that sits at level 6 and offers one link-creation handle. It is 20 by
 * 30 by default, may shrink to zero and may grow to 9000 by 90000.
 */
using System.Collections;
using System.Drawing;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Tools;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes {
	public class ExecutionOccurenceShape : NoLayoutShape {
		public ExecutionOccurenceShape(Reference reference, IDiagramElement parent) : base(reference, parent) {
			PreferredSize = new System.Drawing.Size(20, 30);
			NoLayoutContainer.Insets = new Elrevia.Together.DrawingSurface.Insets(0, 0, 0, 0);
 			MinimumSize = new System.Drawing.Size(0, 0);
			MaximumSize = new System.Drawing.Size(9000, 90000);
		}

		// **************************************************************************

 		public override int Level {
			get { return 6; }
		}

 		/// <summary>
 		/// Returns this shape's own Location for every child reference, so the child argument has
 		/// no effect on the offset.
 		/// </summary>
 		public override System.Drawing.Point getChildOffset(Elrevia.Together.OpenAPI3.Model.Elements.Reference child) {
			return Location;
		}

		// **************************************************************************
 		protected override void createLinkHandles(ArrayList selfHandles) {
			CreateLinkHandle h = new CreateLinkHandle(this, true, CreateLinkHandle.PositionAlignment.BOTTOM_RIGHT);
			h.PosiiblePositions = 10;
			h.DynamicPosition = true;
			selfHandles.Add(h);
		}
	}
}
