namespace Elrevia.SCI.Impl.Delphi.ParserImpl
{
	/// <summary>
	/// Declaration sections followed by a compound statement.
	/// </summary>
	internal class Block : Statement
	{
		internal CompoundStatement statements	= null;
		internal NodeList declSections			= null;
	

		internal Block(NodeList declSections, CompoundStatement statements)
			: this(declSections,statements,Kind.Block)
		{
		}

		protected Block(NodeList declSections, CompoundStatement statements, Kind kind)
			: base(kind)
		{
			this.statements = statements;
			this.declSections = declSections;
		}

		/// <summary>
		/// Declarations are visited as individual list items before the statements.
		/// </summary>
		internal override void VisitChildren(Visitor visitor)
		{
			base.VisitChildren(visitor);
			if (declSections != null)
				declSections.VisitChildren(visitor);

			if (statements != null)
				visitor(statements);
		}
	}
}
