using System;

namespace Elrevia.Delphi
{
	/// <summary>
	/// Constant value; its hash mixes in the value's own hash code.
	/// </summary>
	[System.Serializable]
	public class Literal : Node
	{
		public object value;
		public Type type;

		public Literal(object value,Type type) : base(Kind.Literal)
		{
			this.value = value;
			this.type = type;
		}

		public enum Type { String, Char, Pointer, Real, Byte, Int }

		public override int GetRawCode()
		{
			int code = base.GetRawCode();
			// A null value leaves the base code unchanged.
			if (value != null)
				code += value.GetHashCode();
			return code;
		}
	}


	/// <summary>
	/// Identifier not yet bound; context points back to the declaring node.
	/// </summary>
	[System.Serializable]
	public class Unresolved : Node
	{
		public string name;
		public Node context;

		public Unresolved(string name) : base(Kind.Unresolved)
		{
			this.name = name;
		}

		public override int GetRawCode()
		{
			int code = base.GetRawCode();
			if (name != null)
				code += name.GetHashCode();
			return code;
		}
	}


	/// <summary>
	/// Binary operator node.
	/// </summary>
	[System.Serializable]
	public class BinaryOp : Node
	{
		public Node left;
		public Node right;
		public BinaryOp(Kind kind) : this(kind, null, null)
		{
		}
		public int deep_id = -1;
		public BinaryOp(Kind kind, Node left, Node right) : base(kind)
		{
			this.left= left;
			this.right = right;
		}

		/// <summary>
		/// Nested operators are flattened, so their inner nodes are visited but the nested operator
		/// itself is not.
		/// </summary>
		public override void VisitChildren(Visitor visitor)
		{
			base.VisitChildren(visitor);

			if (left != null)
			{
				if (left is BinaryOp)
					left.VisitChildren(visitor);
				else
					visitor(left);
			}
			if (right != null)
			{
				if (right is BinaryOp)
					right.VisitChildren(visitor);
				else
					visitor(right);
			}
		}
	}

	/// <summary>
	/// Comma list node; its visit skips the base and yields only the leaf items.
	/// </summary>
	[System.Serializable]
	public class CommaNode : BinaryOp
	{
		public  CommaNode parent = null;

		public CommaNode(Node left, Node right) : base(Kind.Comma,left,right)
		{
		}

		public override void VisitChildren(Visitor visitor)
		{
			if (left != null)
			{
				// Descends into nested commas so a chain such as a, b, c visits three leaves.
				if (left.kind == Kind.Comma)
					left.VisitChildren(visitor);
				else
					visitor(left);
			}
			if (right != null)
			{
				if (right.kind == Kind.Comma)
					right.VisitChildren(visitor);
				else
					visitor(right);
			}
		}
	}

	/// <summary>
	/// Bracketed set or array constructor.
	/// </summary>
	[System.Serializable]
	public class SetOrArrayNode : Node
	{
		public Node elements;

		public SetOrArrayNode(Node elements) : base(Kind.SetOrArray)
		{
			this.elements = elements;
		}

		public override void VisitChildren(Visitor visitor)
		{
			base.VisitChildren(visitor);
			if (elements != null)
				visitor(elements);
		}
	}
}
