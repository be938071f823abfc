/*
 * An initial node shape that highlights the names of its associated activity partitions while it
 * is selected. Selecting it stores the ids returned by the highlighting call, and deselecting
 * hands those same ids back so that exactly that highlighting is removed.
 */
using Elrevia.Together.UMLDiagrams20.DiagramActivity.Util;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams1x.DiagramStateChart.Shapes;
using System.Collections.Generic;

namespace Elrevia.Together.UMLDiagrams20.DiagramActivity.Shapes
{
    public class InitialShape : StartShape
    {
        public InitialShape(Reference reference, Elrevia.Together.Diagram.Basics.Diagram.IDiagramElement parent) : base(reference, parent)
        {
        }

        #region Partition name rendering
        /// <summary>
        /// Ids of the partitions highlighted by the last selection; empty until the shape is first
        /// selected.
        /// </summary>
        private List<int> myPartitionIds = new List<int>();

        protected override void OnSelected(bool selected)
        {
            base.OnSelected(selected);

            var diagram = ActivityUtils.Diagram;
            if (selected)
            {
                var model = ActivityUtils.Model;
                // The returned ids replace the stored list, so a later deselect removes just these
                // highlights.
                myPartitionIds = diagram.AddPartitionNameHighlighting(model.FindAssociatedPartitionsReferences(ElementReference), Diagram);
            }
            else
            {
                // Uses the ids saved by the last selection; before any selection the list is
                // empty.
                diagram.RemovePartitionNameHighlighting(myPartitionIds, Diagram);
            }
        }
        #endregion
    }
}
