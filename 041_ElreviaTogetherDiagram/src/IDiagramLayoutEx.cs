using System.Drawing;

namespace Elrevia.Together.Diagram
{
    /// <summary>
    /// A layout that also receives change notifications after the model accepts them.
    /// </summary>
    public interface IDiagramLayoutEx : IDiagramLayout
    {
        /// <summary>
        /// receives post feedback events after all unprocessed changes 
        /// are accepted by the model
        /// </summary>
        void elementsChanged(IDiagramEvent diagEvent);

        /// <summary>
        /// receives post feedback events after all unprocessed changes 
        /// ... the change has been performed without re-layouting
        /// by the re-layouter. This callback can ask the layounter for
        /// some refinements or for additional information 
        /// to the event like the ids of the nodes which must
        /// be re-layouted additionally to those of the event 
        /// </summary>
        void elementsChangedNoFeedback(IDiagramEvent diagEvent);

        /// <summary>
        /// predict the moved node position the whole-projection (if available)
        /// or a partial subtree projection
        /// </summary>
        Point predictAffixedChild(IDNode node, Point pt);

    }
}
