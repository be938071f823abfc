namespace Elrevia.SCI.Impl.Delphi.ParserImpl
{
	/// <summary>
	/// Statement node whose kind is supplied by the caller, with optional expression.
	/// </summary>
	internal class Special : Statement
	{
		internal Node expression;
		internal Node statement;

		internal Special(Kind kind,Node statement)
			: this (kind,null,statement)
		{
		}

		internal Special(Kind kind,Node expression,Node statement)
			: base(kind)
		{
			this.expression = expression;
			this.statement = statement;
		}

		internal override void VisitChildren(Visitor visitor)
		{
			base.VisitChildren(visitor);

			if (expression != null)
				visitor(expression);

			if (statement != null)
				visitor(statement);
		}
	}
}
