namespace Elrevia.Delphi
{
	/// <summary>
	/// Optional parts of a property declaration; null fields and false flags mean the specifier was
	/// not written.
	/// </summary>
	[System.Serializable]
	public class PropertySpecifiers : Node
	{
		public Node indexExpression = null;
		public Node readIdent = null;
		public Node writeIdent = null;
		public Node storedExpression = null;
		public Node defaultExpression = null;
		public Node addIdent = null;
		public Node removeIdent = null;
		public Node implements = null;
		public bool noDefault = false;
		public bool readOnly = false;
		public bool writeOnly = false;
		public Modifier dispId;
		public NodeList keywords;

		public PropertySpecifiers() : base(Kind.PropertySpecifiers)
		{
		}

		/// <summary>
		/// Visits present specifiers in a fixed order; index, read, write, stored, default, dispid,
		/// add, remove, implements (a read or write name, then the deep node it stands for).
		/// </summary>
		public override void VisitChildren(Visitor visitor)
		{
			if (indexExpression != null)
				visitor(indexExpression);
			if (readIdent != null)
				visitor(readIdent);
			if (readIdent != null && readIdent.symbol != null && readIdent.symbol.Data is Node)
				visitor((Node)readIdent.symbol.Data);	// its deep node (Parser.BindAccessors)
			if (writeIdent != null)
				visitor(writeIdent);
			if (writeIdent != null && writeIdent.symbol != null && writeIdent.symbol.Data is Node)
				visitor((Node)writeIdent.symbol.Data);
			if (storedExpression != null)
				visitor(storedExpression);
			if (defaultExpression != null)
				visitor(defaultExpression);
			if (dispId != null)
				visitor(dispId);
			if (addIdent != null)
				visitor(addIdent);
			if (removeIdent != null)
				visitor(removeIdent);
			if (implements != null)
				visitor(implements);
		}
	}


	/// <summary>
	/// Property declaration node whose code mixes in the declared type.
	/// </summary>
	[System.Serializable]
	public class PropertyNode : ScopedNode
	{
		public Node typeName;
		public PropertySpecifiers specifiers;
		public FormalParameters arrayParameters;
		public bool isDefault;

		public PropertyNode(Node typeName, Node name, NodeList attributes, PropertySpecifiers specifiers, FormalParameters arrayParameters, bool isDefault)
			: base(Kind.Property, name)
		{
			this.typeName = typeName;
			this.attributes = attributes;
			this.specifiers = specifiers;
			this.arrayParameters = arrayParameters;
			this.isDefault = isDefault;
		}

		/// <summary>
		/// Rotates the base code left by five bits before xoring the type's code. Example: base 1
		/// becomes 32, then 32 ^ type code.
		/// </summary>
		public override int GetRawCode()
		{
			int code = base.GetRawCode();
			if (typeName != null)
				code = (code << 5 | code >> 27) ^ typeName.GetCode();
			return code;
		}

		/// <summary>
		/// Uses the raw code directly, so the structural hash includes the property type.
		/// </summary>
		public override int GetCode()
		{
			return GetRawCode();
		}

		/// <summary>
		/// Visits the name through the base first, then type, array parameters and specifiers.
		/// </summary>
		public override void VisitChildren(Visitor visitor)
		{
			base.VisitChildren(visitor);
			if (typeName != null)
				visitor(typeName);
			if (arrayParameters != null)
				visitor(arrayParameters);
			if (specifiers != null)
				visitor(specifiers);
		}
    }
}
