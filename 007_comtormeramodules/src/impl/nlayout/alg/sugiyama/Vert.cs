/*
 * Wraps a real graph vertex placed in a layer, together with an offset used for its loops. It is
 * marked as a non-bend, which sets it apart from Bend. init attaches the layer and vertex, and
 * clear resets everything for reuse.
 */
namespace com.tormera.modules.impl.nlayout.alg.sugiyama
{
	
	using System;
	using Vertex = com.tormera.modules.nlayout.graph.Vertex;
	
	internal class Vert:Layered
	{
		private Vertex myVertexRO;
		private int myLoopOffset;
		
		virtual public Vertex VertexRO
		{
			get
			{
				return myVertexRO;
			}
			
		}
		virtual public int LoopOffset
		{
			get
			{
				return myLoopOffset;
			}
			
			set
			{
				this.myLoopOffset = value;
			}
			
		}
		
        public Vert()
            : base()
		{
			this.myIsBend = false;
		}

		
        public virtual void  init(int layerNo, Vertex vertexRO)
		{
			base.init(layerNo);
			
			this.myVertexRO = vertexRO;
		}
		
		
        public override System.String ToString()
		{
			// Reads the vertex's id and descriptor bounds, so init must have supplied a non-null
			// vertex.
			return "Vert:" + base.ToString() + 
				";vert:[id=" + myVertexRO.Id + ",bnds=(" + myVertexRO.getDescriptor().X + ", " + myVertexRO.getDescriptor().Y + " " + myVertexRO.getDescriptor().Width + "x" + myVertexRO.getDescriptor().Height + ")]";
		}
		
        public override void  clear()
		{
			base.clear();
			
			this.myVertexRO = null;
			this.myLoopOffset = 0;
			
			this.myIsBend = false;
		}
	}
}
