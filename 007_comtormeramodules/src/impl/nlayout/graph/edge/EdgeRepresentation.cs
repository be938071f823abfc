using com.tormera.modules.nlayout.graph;
using System.Drawing;

namespace com.tormera.modules.impl.nlayout.graph.edge {

/**
* Interface for all link shapes and behaviors.
* By using this interface user can easily add necessary shape to the editor.
* @see com.tormera.modules.impl.nlayout.graph.edge.PolygonalRepresentation
* @see com.tormera.modules.impl.nlayout.graph.edge.OrthogonalRepresentation
*/

public interface EdgeRepresentation
{
	/// <summary>
	/// The number of segments a new default body has.
	/// </summary>
	int DefaultCoreSegmentsAmount // returns segments amount
	 {
		get;
	}

	/**
	* Calculates default body representation. If specified edge has no start or end point, exception is thrown.
	* Body of edge this method creates doesn't connect edge with start or end node.
	* @see EdgeAttacher#attach
	* @param edge - represented edge.
	*/
	void calculateDefaultBody(Edge edge);

	/**
	* Sets new bend point into the body of edge.
	* @param edge - represented edge.
	* @param bendPoint - new bend point.
	* @param segmentNo - all elements of skeleton starting from this element number
	*	will be affected by given action. Note that when this method returns false connections
	*	of edge can not be repaired by coordinates of end nodes. In such case EdgeAttacher should
	*	be used.
	* @return true - represented edge has been bent successfully. false - representation has encountered
	*	some unexpected situation and body of edge is not consistent.
	* @see EdgeAttacher#attach
	*/
	bool bend(Edge edge, Point bendPoint, int segmentNo);

	/**
	* Move the end point of the edge to given new position.
	*/
	bool movePoint(Edge edge, Point actionPoint, int movedElementNo);


	/**
	* Reduces geometry of represented edge.
	* This mehod should be used to save the memory or for some clear copying. There are some cases when reducing
	* of geometry is undesired. It should be checked by your representation and nobody is custom to call this method all the time.
	*/
	bool reduceBodyQuietly(Edge edge, bool sceletonIsAlreadySeparated);

}

}
