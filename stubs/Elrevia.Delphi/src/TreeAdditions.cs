// Stand-in for the host IDE's Delphi syntax tree (Elrevia.Delphi): the nodes the older tree copy lacks.
using System;
using System.Collections;

namespace Elrevia.Delphi
{
	/// <summary>Generic parameter groups of a name: "&lt;T, U: class; V&gt;" holds one TypeParamNode per group.</summary>
	[System.Serializable]
	public class TypeParamsNodeList : NodeList
	{
		/// <summary>The number of generic parameters over all groups.</summary>
		public int ParamCount
		{
			get
			{
				int count = 0;
				foreach (Node group in this)
					count += group is NodeList ? ((NodeList)group).Count : 1;
				return count;
			}
		}
	}

	/// <summary>One group of generic parameters sharing constraints; its items are TypeParameterItemNodes.</summary>
	[System.Serializable]
	public class TypeParamNode : NodeList
	{
		public NodeList constraints;

		public TypeParamNode() : base(Kind.TypeParameterItem)
		{
		}

		public override void VisitChildren(Visitor visitor)
		{
			base.VisitChildren(visitor);
			if (constraints != null)
				visitor(constraints);
		}
	}

	/// <summary>A generic parameter, or a generic type instance used as a type ("TList&lt;Integer&gt;").</summary>
	[System.Serializable]
	public class TypeParameterItemNode : Node
	{
		public Node name;

		public TypeParameterItemNode(Kind kind, Node name) : base(kind)
		{
			this.name = name;
		}

		public override void VisitChildren(Visitor visitor)
		{
			base.VisitChildren(visitor);
			if (name != null)
				visitor(name);
		}
	}

	/// <summary>The "var", "const", "out" word of a formal parameter.</summary>
	[System.Serializable]
	public class ParamModifierNode : Node
	{
		public ParamModifier modifier;

		public ParamModifierNode(ParamModifier modifier) : base(Kind.ParamModifier)
		{
			this.modifier = modifier;
		}
	}

	/// <summary>One member of an enumeration: its name, or "name = value" (an Initialization BinaryOp).</summary>
	[System.Serializable]
	public class EnumValueNode : Node
	{
		public Node child;

		public EnumValueNode(Node child) : base(Kind.EnumValue)
		{
			this.child = child;
			if (child != null)
			{
				startLoc = child.startLoc;
				endLoc = child.endLoc;
				markLoc = child.markLoc;
			}
		}

		public override void VisitChildren(Visitor visitor)
		{
			base.VisitChildren(visitor);
			if (child != null)
				visitor(child);
		}
	}
}
