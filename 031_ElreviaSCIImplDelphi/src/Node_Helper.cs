/*
 * Builds dotted name text from Unresolved and Map nodes, writing generic parameter lists that
 * plain name text would leave out.
 */
using System;
using Elrevia.Delphi;

namespace Elrevia.SCI.Impl.Delphi 
{
	using System.Text;
	internal static class Node_Helper
	{

		/// <summary>
		/// corrects Node.toString for Unresolveds with GenericParms
		/// </summary>
		static internal string NameOf(Node node)
		{
			if (node == null) { return ""; }

			switch (node.kind)
			{
				case Node.Kind.Unresolved:
					Unresolved un = (Unresolved)node;
					if ((un.GenericParms != null) && (un.GenericParms.Count > 0))
					{
						StringBuilder sb = new StringBuilder();
						sb.Append(un.name);
						sb.Append("<");
						Boolean began = false;
						// All TypeParamNode groups are flattened into one comma list, so groups
						// [T] and [U] on TList give "TList<T,U>".
						foreach (TypeParamNode tpn in un.GenericParms)
						{
							for (int idx = 0; idx < tpn.Count; idx++)
							{
								TypeParameterItemNode tpin = (TypeParameterItemNode)tpn[idx];
								if (began)
								{
									sb.Append(",");
								}
								else
								{
									began = true;
								}
								sb.Append(((Unresolved)tpin.name).name);
							}
						}
						sb.Append(">");
						return sb.ToString();
					}
					else
					{
						return un.name;
					}
				case Node.Kind.Map:
					BinaryOp op = (BinaryOp)node;
					// Both sides recurse, so a qualified generic name such as A.B<T> keeps its
					// parameters.
					return NameOf(op.left) + "." + NameOf(op.right);
				default:
					break;
			}
			// Null and any other node kinds give an empty string.
			return "";
		}
	}
}
