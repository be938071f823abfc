using System;

namespace Elrevia.SCI.Impl.Delphi.ParserImpl
{
	/// <summary>
	/// Constant value; its hash mixes in the value's own hash code.
	/// </summary>
	internal class Literal : Node
	{
		internal object value;
		internal Type type;

		internal Literal(object value,Type type) : base(Kind.Literal)
		{
			this.value = value;
			this.type = type;
		}

		internal enum Type { String, Char, Pointer, Real, Byte, Int }

		internal override int GetRawCode()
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
	internal class Unresolved : Node
	{
		internal string name;
		internal Node context;

		internal Unresolved(string name) : base(Kind.Unresolved)
		{
			this.name = name;
		}

		internal override int GetRawCode()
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
	internal class BinaryOp : Node
	{
		internal Node left;
		internal Node right;
		internal BinaryOp(Kind kind) : this(kind, null, null)
		{
		}
		internal int deep_id = -1;
		internal BinaryOp(Kind kind, Node left, Node right) : base(kind)
		{
			this.left= left;
			this.right = right;
		}

		/// <summary>
		/// Nested operators are flattened, so their inner nodes are visited but the nested operator
		/// itself is not.
		/// </summary>
		internal override void VisitChildren(Visitor visitor)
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
	internal class CommaNode : BinaryOp
	{
		public  CommaNode parent = null;

		internal CommaNode(Node left, Node right) : base(Kind.Comma,left,right)
		{
		}

		internal override void VisitChildren(Visitor visitor)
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
	internal class SetOrArrayNode : Node
	{
		public Node elements;

		public SetOrArrayNode(Node elements) : base(Kind.SetOrArray)
		{
			this.elements = elements;
		}

		internal override void VisitChildren(Visitor visitor)
		{
			base.VisitChildren(visitor);
			if (elements != null)
				visitor(elements);
		}
	}
}
