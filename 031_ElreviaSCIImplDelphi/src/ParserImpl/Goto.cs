namespace Elrevia.SCI.Impl.Delphi.ParserImpl
{
	/// <summary>
	/// Goto statement holding its target label.
	/// </summary>
	internal class Goto : Statement
	{
		internal Node label;

		internal Goto(Node label) : base(Kind.Goto)
		{
			this.label = label;
		}

		internal override void VisitChildren(Visitor visitor)
		{
			base.VisitChildren(visitor);

			if (label != null)
				visitor(label);
		}
	}
}
