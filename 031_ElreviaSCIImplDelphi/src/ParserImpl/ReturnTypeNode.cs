namespace Elrevia.SCI.Impl.Delphi.ParserImpl
{
	/// <summary>
	/// Wraps a method's return type so it can be hashed and visited as one node.
	/// </summary>
	internal class ReturnTypeNode : Node
	{
		public Node returnType = null;

		public ReturnTypeNode(Node returnType)
			: base(Kind.ReturnType)
		{
			this.returnType = returnType;
		}

		/// <summary>
		/// A missing return type hashes to zero, so procedures without one share that contribution.
		/// </summary>
		internal override int GetCode()
		{
			if (returnType != null)
				return returnType.GetCode();
			return 0;
		}

		internal override void VisitChildren(Visitor visitor)
		{
			base.VisitChildren(visitor);
			if (returnType != null)
				visitor(returnType);
		}
	}
}
