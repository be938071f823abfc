/*
 * Wrapper nodes stand in for other nodes and compare by what they wrap, so two wrappers built
 * separately for the same node are equal and hash alike.
 */
using System;

using Elrevia.Delphi;
using Elrevia.SCI;
using Elrevia.SCI.Impl;
using Elrevia.SCI.Impl.Common;

namespace Elrevia.SCI.Impl.Delphi
{
	internal class FakeNode : Node
	{
		internal readonly Node innerNode;
		internal FakeNode(Kind kind, Node node) : base(kind) { innerNode = node; }

		// Provides value equality.
		public override bool Equals(Object obj)
		{
			var other = obj as FakeNode;
			return ((other != null) && Object.Equals(innerNode, other.innerNode));
		}
		public override int GetHashCode() { return innerNode.GetHashCode(); }
	}
	
	internal class FakeFieldNode : Node
	{
		public readonly Node field;
		public readonly Node name;
		public FakeFieldNode(Node.Kind kind, Node field_, Node name_) : base(kind) { field = field_; name = name_; }
		/// <summary>
		/// This overload copies the kind from the wrapped field.
		/// </summary>
		public FakeFieldNode(Node field_, Node name_) : base(field_.kind) { field = field_; name = name_; }

		// Provides value equality.
		public override bool Equals(Object obj)
		{
			var other = obj as FakeFieldNode;
			// Both the field and the name must match for equality.
			return ((other != null) && (Object.Equals(name, other.name) && Object.Equals(field, other.field)));
		}
		public override int GetHashCode()
		{
			// XOR should do.
			int code = 0;
			// A null member adds nothing to the hash; if field and name hash the same, the XOR
			// gives 0.
			if (field != null) { code ^= field.GetHashCode(); }
			if (name != null) { code ^= name.GetHashCode(); }
			return code;
		}
	}
}
