namespace Elrevia.Delphi
{
	/// <summary>
	/// Begin/end block whose statementList is the head of a linked statement chain.
	/// </summary>
	[System.Serializable]
	public class CompoundStatement : Statement
	{
		public Statement statementList;
		public int deep_id;

		public CompoundStatement(Statement statementList)
			: base(Kind.Compound)
		{
			this.statementList = statementList;
		}

		public CompoundStatement(Statement statementList, Kind kind)
			: base(kind)
		{
			this.statementList = statementList;
		}

		public override void VisitChildren(Visitor visitor)
		{
			base.VisitChildren(visitor);
			// Walks the whole chain, not just its first statement.
			if (statementList != null)
				statementList.VisitThisThenSibling(visitor);
		}

        /// <summary>
        /// Position before which new code is inserted; derived types can move it ahead of
        /// attributes.
        /// </summary>
        public virtual int PasteBeforeLocation =>
            base.startLoc;
    }

    /// <summary>
    /// Main program block that may be preceded by attributes.
    /// </summary>
    [System.Serializable]
    public class ProgramCompountStatement : CompoundStatement
    {
		public Node attributes = null;

		public ProgramCompountStatement(Statement statementList, Node attributes)
			: base(statementList)
		{
			this.attributes = attributes;
			// Takes its mark location from the attributes.
			if (attributes != null)
				markLoc = attributes.markLoc;
		}

		public override void VisitChildren(Visitor visitor)
		{
			base.VisitChildren(visitor);
			if (attributes != null)
				visitor(attributes);
		}

		/// <summary>
		/// Returns the start of the first bracketed attribute group whose final comma item is an
		/// attribute not targeting the assembly.
		/// </summary>
		public override int PasteBeforeLocation {
			get {
				if(attributes != null)
				{
					if(attributes.kind== Kind.List)
					{
						// Only Index entries are examined; other list members are skipped.
						foreach(Node a in (NodeList)attributes)
						{
							if(a != null && a.kind == Kind.Index)
							{
                                Node b = ((BinaryOp)a).right;
                                // Follows the right side of comma chains to reach the last item in
                                // the group.
                                while (b.kind == Kind.Comma)
                                {
                                    b = ((BinaryOp)b).right;
                                }
                                if(b.kind == Kind.Attribute && ((Attribute)b).target != AttributeKind.Assembly)
                                {
                                    // Inserting here keeps the new code ahead of the attributes
                                    // that belong to the program block.
                                    return a.startLoc;
                                }
                            }
						}
					}
					else
					{
						// A single non-list attribute node is always treated as preceding the
						// block.
						return attributes.startLoc;
					}
				}
				// Reached with no attributes, or when every group targets the assembly.
				return base.startLoc;
			}
		}
    }

    /// <summary>
    /// Asm block; same layout as a compound statement with its own kind.
    /// </summary>
    [System.Serializable]
    public class AsmCompoundStatement : CompoundStatement
	{
		public AsmCompoundStatement(Statement statementList)
			: base(statementList, Kind.AsmCompound)
		{

		}
	}
}
