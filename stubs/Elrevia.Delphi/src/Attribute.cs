using System;

namespace Elrevia.Delphi
{
	/// <summary>
	/// Attribute with optional arguments; target starts as None until set by the caller.
	/// </summary>
	[System.Serializable]
	public class Attribute : Node
	{
		public AttributeKind	target;
		public Node			name;
		public Node			parms;

		public Attribute(Node name, Node parms) : base(Kind.Attribute)
		{
			this.target = AttributeKind.None;
			this.name = name;
			this.parms = parms;
		}
		public override void VisitChildren(Visitor visitor)
		{
			base.VisitChildren(visitor);
			if (name != null)
				visitor(name);
			if (parms != null)
				visitor(parms);
		}
	}
}
