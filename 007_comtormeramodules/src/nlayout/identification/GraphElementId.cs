using System;

using com.tormera.modules.nlayout.graph;

namespace com.tormera.modules.nlayout.identification
{
	/// <summary>
	/// Comparable identifier of a graph element.
	/// </summary>
	public interface GraphElementId : IComparable 
	{
		GraphElementId copy();

		/// <summary>
		/// Returns a new id next in order; the id it is read from is left as it is.
		/// </summary>
		GraphElementId Incremented
		{
			get;
		}

		GraphElementId Decremented
		{
			get;
		}
	}
}
