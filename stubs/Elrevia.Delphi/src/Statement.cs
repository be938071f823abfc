namespace Elrevia.Delphi
{
	/// <summary>
	/// Statements form a singly linked list through next.
	/// </summary>
	[System.Serializable]
	public class Statement : Node
	{
		public int precedingSemicolon;
		public Statement next = null;

		public Statement(Kind kind)
			: base(kind)
		{
		}

		/// <summary>
		/// Builds an empty statement with explicit source locations.
		/// </summary>
		public Statement(int startLoc, int endLoc, int markLoc, int fileMarker)
			: base(Node.Kind.EmptyStatement)
		{
			this.startLoc = startLoc;
			this.endLoc = endLoc;
			this.markLoc = markLoc;
			this.fileMarker = fileMarker;
		}

		/// <summary>
		/// Recurses once per sibling, so a very long statement list deepens the call stack by that
		/// count.
		/// </summary>
		public void VisitThisThenSibling(Visitor visitor)
		{
			visitor(this);
			if (next != null)
				next.VisitThisThenSibling(visitor);
		}
	}
}
