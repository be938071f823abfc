namespace Elrevia.Delphi
{
	/// <summary>
	/// Declaration sections followed by a compound statement.
	/// </summary>
	[System.Serializable]
	public class Block : Statement
	{
		public CompoundStatement statements	= null;
		public NodeList declSections			= null;
	

		public Block(NodeList declSections, CompoundStatement statements)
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
		public override void VisitChildren(Visitor visitor)
		{
			base.VisitChildren(visitor);
			if (declSections != null)
				declSections.VisitChildren(visitor);

			if (statements != null)
				visitor(statements);
		}
	}
}
