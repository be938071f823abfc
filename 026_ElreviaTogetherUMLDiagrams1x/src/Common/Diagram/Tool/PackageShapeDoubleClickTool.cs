/*
 * Opens the default class diagram of a diagram element's model element when the mouse button goes
 * down. setData must be called first, since MouseDown reads the element that setData stores. If no
 * diagram reference is found, the click does nothing.
 */
namespace Elrevia.Together.UMLDiagrams1x.Common.Diagram.Tool
{
    using System.Windows.Forms;

    using Elrevia.Together.Diagram.Basics.Diagram;
    using Elrevia.Together.OpenAPI3.Model.Elements;
    using Elrevia.Together.OpenAPI3.Model.Utils;
    using Elrevia.Together.DrawingSurface.Tools;
    using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
    using Elrevia.Together.OpenAPI3.Model.Extension;
    using Elrevia.Together.Diagram.Basics.Diagram.Tools;
    using Elrevia.Together.UMLDiagrams1x.Common.Diagram;

   /// <Summary>This class opens the default class diagram of the element shown by the clicked shape.</Summary>
    internal class PackageShapeDoubleClickTool : BaseTool
    {
            private IDiagramElement myDiagramElement;

            internal PackageShapeDoubleClickTool()
                   : base()
            {
            }

            public override void setData(params object[] data)
            {
                   // The first argument is cast with "as", so an argument of any other type leaves
                   // the field null.
                   myDiagramElement = data[0] as IDiagramElement;
            }

            public override void MouseDown(MouseEventArgs evt)
            {
                   // The lookup runs on every mouse-down, using the model entity behind the stored
                   // diagram element.
                   ReferenceCollection refCol = ModelSearchHelper.FindDefaultClassDiagram(myDiagramElement.ElementEntity);

                   if (refCol != null)
                   {
                          DiagramDrawingManagerAccess.Manager.openDiagram(refCol);
                   }
          }
    }
}
