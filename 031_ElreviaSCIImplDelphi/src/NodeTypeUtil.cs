/*
 * Returns the last simple identifier of a name node: the right part of a dotted name, the symbol
 * name of a Resolved node, "<error>" for ErrorOp nodes, and an empty string for other kinds.
 */
using Elrevia.Delphi;

namespace Elrevia.SCI.Impl.Delphi
{
	/// <summary>
	/// a hacky class that does the work of NodeTypeUtil for subclasses of Node
	/// </summary>
	static class NodeTypeUtil
	{
		internal static string GetSimpleName(Elrevia.Delphi.Node n)
		{
			if (n == null)
			{
				return null;
			}
			switch (n.kind)
			{
				// Recursing on the right side turns A.B.C into C.
				case Elrevia.Delphi.Node.Kind.Map:
					return GetSimpleName(((BinaryOp)n).right);
				case Elrevia.Delphi.Node.Kind.Unresolved:
					return ((Unresolved)n).name;
				case Elrevia.Delphi.Node.Kind.ErrorOp:
					return "<error>";
				case Elrevia.Delphi.Node.Kind.Resolved:
					// A Resolved node without a symbol gives null, the same as a null input.
					if (n.symbol == null)
					{
						return null;
					}
					return n.symbol.Name;
				case Elrevia.Delphi.Node.Kind.TypeParameterItem:
					Elrevia.Delphi.TypeParameterItemNode tpin = (Elrevia.Delphi.TypeParameterItemNode)n;
					return GetSimpleName(tpin.name);
				default:
					return string.Empty;
			}
		}
	}
}
