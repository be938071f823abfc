using System;

namespace Elrevia.Delphi
{
	/// <summary>
	/// Procedure or function node; a null name makes it an anonymous method.
	/// </summary>
	[System.Serializable]
	public class MethodNode : ScopedTypeNode
	{
		public ReturnTypeNode returnType = null;
		public FormalParameters 		parms				= null;
		public string explicitImplementationName = null;
		public CompoundStatement FakeBody = null;
		public Block	body				= null;
		public int procfunc_pos = 0;
		public bool isOfObject = false;
		public bool in_impl = false;
		public MethodNode forwardnode = null;
		public bool isProcedure = false;
		public bool derivedBody = false;
		public MethodNode implNode = null;
		public Node mappedMethodName = null;

		/// <summary>
		/// External methods count as having a body even though body stays null.
		/// </summary>
		private bool HasBody => body != null || ContainsDirective(Modifiers.External);

        /// <summary>
        /// A dotted name with a body is a method implementation; the dot must not be the first
        /// character.
        /// </summary>
        public bool IsImplementation() => HasBody && Node.NameOf(name).IndexOf('.') > 0;
        /// <summary>
        /// A body with no dot in the name marks a standalone routine.
        /// </summary>
        public bool IsGlobal() => HasBody && Node.NameOf(name).IndexOf('.') == -1;
        public bool IsForward() => !HasBody;

        public MethodNode(ReturnTypeNode returnType,Node name,
		                  FormalParameters parms,
		                  NodeList attributes,int startpos)
			: base((name == null)?(Kind.AnonymousMethod):(Kind.Method), name)
		{
			this.returnType = returnType;
			this.parms = parms;
			this.attributes = attributes;
			this.procfunc_pos = startpos;
		}

		/// <summary>
		/// Accepts a flag and does nothing with it.
		/// </summary>
		public void SetTypeFlag(ProcFlags flag)
		{
		}

		/// <summary>
		/// Mixes return type then parameters into the code, each step rotating by five bits;
		/// changing the order changes the hash.
		/// </summary>
		public override int GetRawCode()
		{
			int code = base.GetRawCode();
			if (returnType != null)
				code = (code << 5 | code >> 27) ^ returnType.GetCode();
			if (parms != null)
				code = (code << 5 | code >> 27) ^ parms.GetCode();
			return code;
		}

		public override int GetCode()
		{
			return GetRawCode();
		}

		public override void VisitChildren(Visitor visitor)
		{
			base.VisitChildren(visitor);
			if (returnType != null)
				visitor(returnType);
			if (parms != null)
				visitor(parms);
			if (body != null)
				visitor(body);
		}
	}
}
