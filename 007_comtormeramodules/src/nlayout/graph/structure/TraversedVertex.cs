/*
 * Traversal record for a vertex, flagged as start or leaf and linked to predecessor and successor
 * records.
 */
namespace com.tormera.modules.nlayout.graph.structure 
{
	public interface TraversedVertex : TraversedGraphElement 
	{
		Vertex Vertex
		{
			get;	
		}

		bool Start
		{
			get; 
		}

		bool Leaf
		{
			get;
		}

		TraversedVertex Successor
		{
			get;
			set;
		}

		TraversedVertex Predecessor
		{
			get; 
			set;
		}
	}
}
