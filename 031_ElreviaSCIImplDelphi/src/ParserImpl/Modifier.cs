namespace Elrevia.SCI.Impl.Delphi.ParserImpl
{
	/// <summary>
	/// Directive node; directives form a linked list through next.
	/// </summary>
	internal class Modifier : Node
	{
		internal Node expression;
		internal Modifiers modifier;
		public Modifier next = null;

		internal Modifier(Modifiers modifier) : base(Kind.Modifier)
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

		internal override void VisitChildren(Visitor visitor)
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
