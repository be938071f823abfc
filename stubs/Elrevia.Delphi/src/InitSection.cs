namespace Elrevia.Delphi
{
	/// <summary>
	/// Unit initialization and finalization parts; either may be null.
	/// </summary>
	[System.Serializable]
	public class InitSection : Node
	{
		public Statement init;
		public Statement final;
		public  int deep_id;

		public InitSection(Statement init,Statement final)
			: base (Kind.InitSection)
		{
			this.init = init;
			this.final = final;
		}

		/// <summary>
		/// Both parts are statement chains visited in full.
		/// </summary>
		public override void VisitChildren(Visitor visitor)
		{
			base.VisitChildren(visitor);
			if (init != null)
			{
				init.VisitThisThenSibling(visitor);
			}
			if (final != null)
			{
				final.VisitThisThenSibling(visitor);
			}
		}
	}
}
