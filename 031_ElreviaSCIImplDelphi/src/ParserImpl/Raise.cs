namespace Elrevia.SCI.Impl.Delphi.ParserImpl
{
	/// <summary>
	/// Raise statement; both the exception and the at address are optional.
	/// </summary>
	internal class Raise : Statement
	{
		internal Node expression;
		internal Node atAddress;

		internal Raise(Node expression, Node atAddress)
			: base(Kind.Raise)
		{
			this.expression = expression;
			this.atAddress = atAddress;
		}

		internal override void VisitChildren(Visitor visitor)
		{
			base.VisitChildren(visitor);

			if (expression != null)
				visitor(expression);

			if (atAddress != null)
				visitor(atAddress);
		}
	}
}
