/*
 * Wraps a graph edge together with a settable ignore flag, which starts false. ToString gives the
 * text of the edge's Id, or an empty string when the wrapped edge is null.
 */
namespace com.tormera.modules.impl.nlayout.alg.old.structure
{
	using Edge = com.tormera.modules.nlayout.graph.Edge;
	using GraphElementId = com.tormera.modules.nlayout.identification.GraphElementId;
	
	/// <summary> Common base class for every type of edges.</summary>
	public class SEdgeInfo
	{
		virtual public Edge NativeGraphEdge
		{
			get
			{
				return myNativeGraphEdge;
			}
			
		}

		virtual public bool Ignored
		{
            set
            {
                myIsIgnored = value;
            }
			get
			{
				return myIsIgnored;
			}
			
		}
		private Edge myNativeGraphEdge;
		/// <summary>
		/// Defaults to false until Ignored is set.
		/// </summary>
		private bool myIsIgnored;
		
		public SEdgeInfo(Edge nativeGraphEdge)
		{
			myNativeGraphEdge = nativeGraphEdge;
		}
		
		public override System.String ToString()
		{
			GraphElementId id = null;
			
			if (myNativeGraphEdge != null)
			{
				id = myNativeGraphEdge.Id;
			}
			
			return "" + id;
		}
	}
}
