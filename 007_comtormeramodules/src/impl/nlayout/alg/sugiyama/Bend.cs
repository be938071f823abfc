/*
 * Holds the layout data for one point on an edge as it crosses a layer: its position, an auxiliary
 * position, a size, the edge it belongs to and its index along that edge. A new instance is
 * attached to its layer and edge through init.
 */
namespace com.tormera.modules.impl.nlayout.alg.sugiyama
{
	
	using Edge = com.tormera.modules.nlayout.graph.Edge;
	
	internal class Bend:Layered
	{
		private int myPos;
		private int myAuxPos;
		private int mySize;
		private Edge myEdgeRO;
		private int myNoAtEdge;
		
		public virtual int Pos
		{
			get
			{
				return myPos;
			}
			
			set
			{
				this.myPos = value;
			}
			
		}
		public virtual int AuxPos
		{
			get
			{
				return myAuxPos;
			}
			
			set
			{
				this.myAuxPos = value;
			}
			
		}
		public virtual int Size
		{
			get
			{
				return mySize;
			}
			
			set
			{
				this.mySize = value;
			}
			
		}
		public virtual Edge EdgeRO
		{
			get
			{
				return myEdgeRO;
			}
			
		}
		public virtual int NoAtEdge
		{
			get
			{
				return myNoAtEdge;
			}
			
		}

		public Bend():base()
		{
			// The bend flag marks this Layered as a bend rather than a vertex.
			this.myIsBend = true;
		}
		
		public virtual void  init(int layerNo, Edge edgeRO, int noAtEdge)
		{
			base.init(layerNo);
			
			this.myEdgeRO = edgeRO;
			this.myNoAtEdge = noAtEdge;
		}
		
		public override System.String ToString()
		{
            // Reads the edge's Id, so init must have been called with a non-null edge.
            return "Bend:" + base.ToString() + ";(ps, sz)=(" + this.myPos + ", " + this.mySize + ");(edge, no)=" + this.myEdgeRO.Id + ", " + this.myNoAtEdge + ").";
		}
		
		public override void  clear()
		{
			base.clear();
			
			this.myPos = 0;
			this.myAuxPos = 0;
			this.mySize = 0;
			this.myEdgeRO = null;
			
			// Set after base.clear() so the flag ends up true for reuse, whatever the base reset
			// does.
			this.myIsBend = true;
		}
	}
}
