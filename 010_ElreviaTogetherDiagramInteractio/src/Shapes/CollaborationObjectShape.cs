/*
 * Builds a shape for objects on collaboration diagrams that differs from its base object shape
 * only in the link-creation handles it offers.
 */
using System.Collections;
using System.Windows.Forms;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.Tools;
using Elrevia.Together.Diagram.Basics;
using Elrevia.Together.DiagramClass.Diagram.Shapes;
using Elrevia.Together.OpenAPI3.Model.Elements;
//-- UML 1.x ---
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;

namespace Elrevia.Together.DiagramInteraction.Shapes {
  public class CollaborationObjectShape : ObjectShape {
    public CollaborationObjectShape(Reference reference, IDiagramElement parent) : base(reference, parent) { }
    /// <summary>
    /// Adds just one handle, aligned to the top, to the list it is given; the base method is not
    /// called, so any handles it would add are left out.
    /// </summary>
    protected override void createLinkHandles(ArrayList selfHandles) {
      selfHandles.Add(new CreateLinkHandle(this, true, CreateLinkHandle.PositionAlignment.TOP));
    }
  }
}
