namespace Elrevia.SCI.Impl.Delphi.ParserImpl
{
	/// <summary>
	/// Unit initialization and finalization parts; either may be null.
	/// </summary>
	internal class InitSection : Node
	{
		internal Statement init;
		internal Statement final;
		public  int deep_id;

		internal InitSection(Statement init,Statement final)
			: base (Kind.InitSection)
		{
			this.init = init;
			this.final = final;
		}

		/// <summary>
		/// Both parts are statement chains visited in full.
		/// </summary>
		internal override void VisitChildren(Visitor visitor)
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
