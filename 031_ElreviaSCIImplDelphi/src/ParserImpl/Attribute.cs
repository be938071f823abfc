using System;

namespace Elrevia.SCI.Impl.Delphi.ParserImpl
{
	/// <summary>
	/// Attribute with optional arguments; target starts as None until set by the caller.
	/// </summary>
	internal class Attribute : Node
	{
		internal AttributeKind	target;
		internal Node			name;
		internal Node			parms;

		internal Attribute(Node name, Node parms) : base(Kind.Attribute)
		{
			this.target = AttributeKind.None;
			this.name = name;
			this.parms = parms;
		}
		internal override void VisitChildren(Visitor visitor)
		{
			base.VisitChildren(visitor);
			if (name != null)
				visitor(name);
			if (parms != null)
				visitor(parms);
		}
	}
}
