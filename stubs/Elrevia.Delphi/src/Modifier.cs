namespace Elrevia.Delphi
{
	/// <summary>
	/// Directive node; directives form a linked list through next.
	/// </summary>
	[System.Serializable]
	public class Modifier : Node
	{
		public Node expression;
		public Modifiers modifier;
		public Modifier next = null;

		public Modifier(Modifiers modifier) : base(Kind.Modifier)
		{
			this.modifier = modifier;
		}

		public override string ToString()
		{
			return modifier.ToString();
		}

		/// <summary>
		/// Linear search along the directive chain starting at this node.
		/// </summary>
		public bool Contains(Modifiers modifier)
		{
			for (Modifier m = this; m != null; m = m.next)
			{
				if (m.modifier == modifier)
					return true;
			}
			return false;
		}

		public override void VisitChildren(Visitor visitor)
		{
			base.VisitChildren(visitor);
			if (expression != null)
				visitor(expression);
		}

		/// <summary>
		/// Recurses once per directive in the chain.
		/// </summary>
		public void VisitThisThenSibling(Visitor visitor)
		{
			visitor(this);
			if (next != null)
				next.VisitThisThenSibling(visitor);
		}
	}
}
