namespace Elrevia.Delphi
{
	/// <summary>
	/// Constant declaration node. The name, when present, gets this node as its context so later
	/// lookups can reach the declaration.
	/// </summary>
	[System.Serializable]
	public class ConstNode : ScopedNode
	{
		public Node typeName;
		public Node value;
		public bool impl_member;
		public SectionNode container;

		public ConstNode(Unresolved name, Node typeName,
                       NodeList attributes, Node value, 
								Modifier directives, bool impl_member)
			: base(Kind.Const,name)
		{
			this.typeName = typeName;
			this.value = value;
			this.directives = directives;
			this.impl_member = impl_member;
			this.attributes = attributes;

			if (name != null)
			{
				// Back-link from the name to its declaring node.
				name.context = this;
			}
		}

		public override void VisitChildren(Visitor visitor)
		{
			base.VisitChildren(visitor);
			if (typeName != null)
				visitor(typeName);
			if (value != null)
				visitor(value);
		}
	}
}
