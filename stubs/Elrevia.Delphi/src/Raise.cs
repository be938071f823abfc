namespace Elrevia.Delphi
{
	/// <summary>
	/// Raise statement; both the exception and the at address are optional.
	/// </summary>
	[System.Serializable]
	public class Raise : Statement
	{
		public Node expression;
		public Node atAddress;

		public Raise(Node expression, Node atAddress)
			: base(Kind.Raise)
		{
			this.expression = expression;
			this.atAddress = atAddress;
		}

		public override void VisitChildren(Visitor visitor)
		{
			base.VisitChildren(visitor);

			if (expression != null)
				visitor(expression);

			if (atAddress != null)
				visitor(atAddress);
		}
	}
}
