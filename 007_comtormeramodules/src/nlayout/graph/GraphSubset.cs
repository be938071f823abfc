using com.tormera.modules.nlayout.identification;

namespace com.tormera.modules.nlayout.graph
{
	/// <summary>
	/// A set of graph elements kept apart by kind. Every method takes a case: VERTEX, EDGE, or
	/// UNKNOWN for both kinds together.
	/// </summary>
	public abstract class GraphSubset
	{
		public const sbyte VERTEX = 1;
		public const sbyte EDGE = 2;
		public const sbyte UNKNOWN = VERTEX | EDGE;
		/// <summary>
		/// The tree layout's names: shapes are the vertices, the body is the whole component.
		/// </summary>
		public const sbyte SHAPE = VERTEX;
		public const sbyte BODY = UNKNOWN;

		public abstract bool isEmpty(sbyte someCase);
		public abstract System.Collections.ICollection getCollection(sbyte someCase);
		public abstract GraphElement getGraphElement(GraphElementId elementId, sbyte someCase);
		public abstract bool contains(GraphElementId elementId, sbyte someCase);
		public abstract int getSize(sbyte someCase);
		public abstract void addTo(GraphElement element, sbyte someCase);
		public abstract void addAllTo(System.Collections.IEnumerator elements, sbyte someCase);
		public abstract void removeFrom(GraphElement element, sbyte someCase);
		public abstract void replenish(GraphSubset replenisher);
		public abstract void removeAll(GraphSubset decreaser);
		public abstract void clear();
	}
}
