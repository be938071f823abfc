namespace Elrevia.Delphi
{
	/// <summary>
	/// Goto statement holding its target label.
	/// </summary>
	[System.Serializable]
	public class Goto : Statement
	{
		public Node label;

		public Goto(Node label) : base(Kind.Goto)
		{
			this.label = label;
		}

		public override void VisitChildren(Visitor visitor)
		{
			base.VisitChildren(visitor);

			if (label != null)
				visitor(label);
		}
	}
}
