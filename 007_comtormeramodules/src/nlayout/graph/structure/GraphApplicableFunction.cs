namespace com.tormera.modules.nlayout.graph.structure
{
	/// <summary>
	/// Action a TraversalCenter applies to each element in traversal order.
	/// </summary>
	public interface GraphApplicableFunction
	{
		void apply(TraversedGraphElement element);
	}
}
