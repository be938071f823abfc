namespace Elrevia.Delphi
{
	/// <summary>
	/// Shared base for variable-like declarations holding one or more names from an identifier
	/// list.
	/// </summary>
	[System.Serializable]
	public abstract class VariableNode : NamedNode
	{
		public Node varType;
		public Node initializer;
		public bool impl_member;
		public SectionNode container;

		public VariableNode(Kind kind, Node identList, Node varType, bool impl_member)
			: base(kind,identList)
		{
			this.varType = varType;
			this.impl_member = impl_member;
			// A null identifier list is allowed and leaves the names unfilled.
			if (identList != null)
				FillNames(identList);
		}
		
		/// <summary>
		/// The initializer is not visited here.
		/// </summary>
		public override void VisitChildren(Visitor visitor)
		{
			base.VisitChildren(visitor);
			if (varType != null)
				visitor(varType);
		}
	}

	/// <summary>
	/// Ordinary variable declaration carrying its attributes.
	/// </summary>
	[System.Serializable]
	public class VarNode : VariableNode
	{
		public VarNode(Node identList, Node type, NodeList attributes, bool impl_member)
			: base(Kind.Var, identList, type, impl_member)
		{
			this.attributes = attributes;
		}

		public VarNode(Node identList, Node type, NodeList attributes)
			: this(identList, type, attributes, false)
		{
		}
	}
}
