/*
 * Carries a layout algorithm's result back to its caller: the graph, a success flag and three
 * change flags. The algorithm sets the flags through write-only properties, and the caller reads
 * them back through the matching were… methods. Every flag starts false.
 */
namespace com.tormera.modules.impl.nlayout.algorithm
{
	public class ManagerResponseImpl : com.tormera.modules.nlayout.algorithm.ManagerResponse
	{
		private com.tormera.modules.nlayout.graph.Graph myGraph;
		private bool myIsVertexPositionsChanged;
		private bool myIsVertexSizesChanged;
		private bool myEdgeStructuresChanged;
		private bool myResult;
		
		public virtual com.tormera.modules.nlayout.graph.Graph Graph
		{
			set
			{
				myGraph = value;
			}
			
			get
			{
				return myGraph;
			}
		}
		public virtual bool VertexPositionsChanged
		{
			set
			{
				myIsVertexPositionsChanged = value;
			}
		}
		public virtual bool VertexSizesChanged
		{
			set
			{
				myIsVertexSizesChanged = value;
			}
		}
		public virtual bool EdgeStructuresChanged
		{
			set
			{
				myEdgeStructuresChanged = value;
			}
		}
		public virtual bool Result
		{
			get
			{
				return myResult;
			}

			set
			{
				myResult = value;
			}

		}
		
		public virtual bool wereVertexPositionsChanged()
		{
			return myIsVertexPositionsChanged;
		}
		
		public virtual bool wereVertexSizesChanged()
		{
			return myIsVertexSizesChanged;
		}
		
		public virtual bool wereEdgeStructuresChanged()
		{
			return myEdgeStructuresChanged;
		}
		
		public override string ToString()
		{
			// Only the graph is printed; the change flags and Result are left out.
			return "ManagerResponse: \n\t graph = \n" + myGraph + "\n";
		}
	}
}
