namespace Elrevia.SCI.Impl.Delphi.ParserImpl
{
	/// <summary>
	/// Thread variable declaration; same shape as a plain variable with a different kind.
	/// </summary>
	internal class ThreadVarNode : VariableNode
	{
		internal ThreadVarNode(Node identList, Node type, NodeList attributes, bool impl_member)
			: base(Kind.ThreadVar, identList, type, impl_member)
		{
			this.attributes = attributes;
		}
	}
}
