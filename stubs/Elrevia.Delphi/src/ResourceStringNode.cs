namespace Elrevia.Delphi
{
	/// <summary>
	/// Resource string declaration; unlike variables it calls FillNames with no null check on the
	/// identifier list.
	/// </summary>
	[System.Serializable]
	public class ResourceStringNode : NamedNode
	{
		public Node value;
		public bool impl_member;
		public SectionNode container;

		public ResourceStringNode(Node identList, Node value, Modifier directives, bool impl_member)
			: base(Kind.ResourceString, identList)
		{
			this.value = value;
			this.directives = directives;
			this.impl_member = impl_member;
			FillNames(identList);
		}

		/// <summary>
		/// Visits names via the base, then the string value.
		/// </summary>
		public override void VisitChildren(Visitor visitor)
		{
			base.VisitChildren(visitor);
			if (value != null)
				visitor(value);
		}
	}
}
