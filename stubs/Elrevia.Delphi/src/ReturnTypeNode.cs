namespace Elrevia.Delphi
{
	/// <summary>
	/// Wraps a method's return type so it can be hashed and visited as one node.
	/// </summary>
	[System.Serializable]
	public class ReturnTypeNode : Node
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
		public override int GetCode()
		{
			if (returnType != null)
				return returnType.GetCode();
			return 0;
		}

		public override void VisitChildren(Visitor visitor)
		{
			base.VisitChildren(visitor);
			if (returnType != null)
				visitor(returnType);
		}
	}
}
