/*
 * Diagram view whose only change is its context menu: createContextMenu returns an LBDiagramMenu
 * bound to this view, so its menus come from the LB model.
 */
using System.Windows.Forms;

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.ShapeLayout;
using Elrevia.Together.Diagram;
using Elrevia.Together.Diagram.Export;
using Elrevia.Together.Diagram.Shapes;
using Elrevia.Together.Diagram.Tools;


namespace Branetec.Studio.LBVis
{
    class LBDiagramView : DiagramView
    {
        internal LBDiagramView()
        {}     

        protected override DiagramMenu createContextMenu()
        {
            return new LBDiagramMenu(this);
        }
    }
}
