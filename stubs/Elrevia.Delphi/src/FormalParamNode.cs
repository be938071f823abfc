namespace Elrevia.Delphi
{
	/// <summary>
	/// A NodeList of FormalParamNODE
	/// </summary>
	[System.Serializable]
	public class FormalParameters : NodeList
	{
	}

	/// <summary>
	/// Describe a method formal parameter. Take care to use names of all identifiers(paramSymbols) in attributes section..
	/// </summary>
	[System.Serializable]
	public class FormalParamNode : AttributableNode
	{
		public ParamModifier modifier;
		public ParamModifierNode paramModifierNode;
		public Node typeName;
		public Node name;
		public Node initializer;
        public System.Collections.ArrayList paramSymbols;

		public FormalParamNode(NodeList attributes, ParamModifier modifier, Node typeName,
                                 Node name, Node initializer)
			: base(Kind.FormalParam)
		{
			this.attributes = attributes;
			this.modifier = modifier;
			this.typeName = typeName;
			this.name = name;
			this.initializer = initializer;
			paramSymbols = new System.Collections.ArrayList();
			FillNames(name);
		}

        /// <summary>
        /// Links every identifier in a comma list to this parameter; other node kinds are ignored.
        /// A null name throws.
        /// </summary>
        private void FillNames(Node n)
		{
			switch (n.kind)
			{
				case Kind.Comma:
                    FillNames(((BinaryOp)n).left);
                    FillNames(((BinaryOp)n).right);
				break;
				case Kind.Unresolved:
					((Unresolved)n).context = this;
				break;
				default:
				break;
			}
		}

		public override void VisitChildren(Visitor visitor)
		{
			base.VisitChildren(visitor);
			if (name != null)
				visitor(name);
			if (initializer != null)
				visitor(initializer);
			if (typeName != null)
				visitor(typeName);
		}
	}
}
