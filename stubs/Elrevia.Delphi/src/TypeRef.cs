namespace Elrevia.Delphi
{
	/// <summary>
	/// Reference to a built-in type kind such as string, file or interface.
	/// </summary>
	[System.Serializable]
	public class TypeRef : NamedNode
	{
		public Type reftype;

        public TypeRef(Type reftype, Node typename)
            : base(Kind.Type)
        {
            this.typename = typename;
            this.reftype = reftype;
        }

		public enum Type { String, File, Interface };
	
		public Node typename;

		/// <summary>
		/// Uses the typename object's own hash, and throws when typename is null.
		/// </summary>
		public override int GetRawCode()
		{
			int code = base.GetRawCode();
			code = (code << 5 | code >> 27) ^ typename.GetHashCode();
			return code;
		}
	}

	/// <summary>
	/// "file of T": a file type reference with its element type.
	/// </summary>
	[System.Serializable]
	public class FileTypeRef : TypeRef
	{
		public Node fileTypeOf;

		public FileTypeRef(Node typename, Node fileTypeOf) : base(Type.File, typename)
		{
			this.fileTypeOf = fileTypeOf;
		}
	}

	/// <summary>
	/// Pointer type node holding the target type.
	/// </summary>
	[System.Serializable]
	public class PointerTypeNode : Node
	{
		public Node targetType;

		public PointerTypeNode(Node targetType) : base(Kind.PointerType)
		{
			this.targetType = targetType;
		}

		public override void VisitChildren(Visitor visitor)
		{
			base.VisitChildren(visitor);
			if (targetType != null)
				visitor(targetType);
		}
	}
}
