using System.Drawing;
using System.Collections;

namespace Elrevia.Together.Diagram.Basics.Diagram {
    /// <summary>
    /// Layout strategy for a single diagram, created by IDiagramLayoutFactory.
    /// </summary>
    public interface IDiagramLayout {
        void doLayout(bool forPrinting);
        void doPartialLayout(ICollection diagramElements);
        void routeLinks(ICollection linksEnum);
        void layoutInnerSubstructure(IDiagramNode diagnode);

        void elementsChanged(IDiagramEvent diagEvent);
        /// <summary>
        /// A variant of elementsChanged that takes the same event.
        /// </summary>
        void elementsChangedNoFeedback(IDiagramEvent diagEvent);
        Point[] calculateLink(IDiagramLink link, Point actPoint, int segNo, int changeType, bool applyDefaultBody);

		/// <summary>
		///     If <code>node</code> is affixed then return the position of
		///     the return point <code>pt</code> is she were given as the chilks position.
		/// </summary>
		/// <param name="node"> The node </param>
		/// <param name="pt">   The suggested child position </param>
		///
		/// <returns> pt or the corrected position of pt. </returns>
        Point predictAffixedChild(IDiagramNode node, Point pt);

        /// <summary>
        /// Sets whether inheritance links are drawn rectilinear.
        /// </summary>
        void setInheritanceLinksRectilinearRepresentation(bool rectilinear);
    }
}
