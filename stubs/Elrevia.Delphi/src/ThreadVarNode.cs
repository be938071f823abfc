namespace Elrevia.Delphi
{
	/// <summary>
	/// Thread variable declaration; same shape as a plain variable with a different kind.
	/// </summary>
	[System.Serializable]
	public class ThreadVarNode : VariableNode
	{
		public ThreadVarNode(Node identList, Node type, NodeList attributes, bool impl_member)
			: base(Kind.ThreadVar, identList, type, impl_member)
		{
			this.attributes = attributes;
		}
	}
}
