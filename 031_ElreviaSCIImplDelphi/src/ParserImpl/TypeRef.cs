namespace Elrevia.SCI.Impl.Delphi.ParserImpl
{
	/// <summary>
	/// Reference to a built-in type kind such as string, file or interface.
	/// </summary>
	internal class TypeRef : NamedNode
	{
		internal Type reftype;

        internal TypeRef(Type reftype, Node typename)
            : base(Kind.Type)
        {
            this.typename = typename;
            this.reftype = reftype;
        }

		internal enum Type { String, File, Interface };
	
		internal Node typename;

		/// <summary>
		/// Uses the typename object's own hash, and throws when typename is null.
		/// </summary>
		internal override int GetRawCode()
		{
			int code = base.GetRawCode();
			code = (code << 5 | code >> 27) ^ typename.GetHashCode();
			return code;
		}
	}

	/// <summary>
	/// Pointer type node holding the target type.
	/// </summary>
	internal class PointerTypeNode : Node
	{
		internal Node targetType;

		internal PointerTypeNode(Node targetType) : base(Kind.PointerType)
		{
			this.targetType = targetType;
		}

		internal override void VisitChildren(Visitor visitor)
		{
			base.VisitChildren(visitor);
			if (targetType != null)
				visitor(targetType);
		}
	}
}
