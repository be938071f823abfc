namespace Elrevia.SCI.Impl.Delphi.ParserImpl
{
	/// <summary>
	/// Statement with a preceding label.
	/// </summary>
	internal class Labeled : Statement
	{
		internal Node label;
		internal Statement statement;

		internal Labeled(Node label,Statement statement)
			: base (Kind.Labeled)
		{
			this.label = label;
			this.statement = statement;
		}

		internal override void VisitChildren(Visitor visitor)
		{
			base.VisitChildren(visitor);
			if (label != null)
				visitor(label);
			// The labeled statement is walked with its following siblings.
			if (statement != null)
				statement.VisitThisThenSibling(visitor);
		}
	}
}
