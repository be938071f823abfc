/*
 * Classifies Delphi method nodes as forward, implementation, procedure or global, and builds the
 * qualified name for a method implementation. HasBody underlies IsForward and IsImplementation.
 */
using System;
using Elrevia.Delphi;
namespace Elrevia.SCI.Impl.Delphi
{
	using System.Text;
	
	static class MethodNode_Helper
	{
		public static bool IsForward(Elrevia.Delphi.MethodNode thiss)
		{
			return !HasBody(thiss);
		}
		public static bool IsImplementation(Elrevia.Delphi.MethodNode thiss)
		{
			// An implementation has a body and a qualified name whose dot is not the first
			// character, as in "TFoo.Bar".
			return HasBody(thiss) && Node.NameOf(thiss.name).IndexOf('.') > 0;
		}
		public static bool HasBody(Elrevia.Delphi.MethodNode thiss)
		{
			// An external directive counts as a body, so external routines are not forward.
			return thiss.body != null || NamedNode_Helper.ContainsDirective(thiss, Modifiers.External);
		}

		/// <summary>
		/// check if it's a procedure
		/// </summary>
		public static bool isProcedure(Elrevia.Delphi.MethodNode thiss)
		{
			// A method with no type is a procedure; otherwise it is a procedure when its
			// ProcedureType lacks the IsFunction flag.
			return thiss.type == null || (((ProcedureType)thiss.type).Flags & ProcedureType.Flag.IsFunction) == 0;
		}

		/// <summary>
		/// detects if a method is defined globally, not inside a Section
		/// </summary>
		public static bool IsGlobal(Elrevia.Delphi.MethodNode thiss)
		{
			if (thiss.typeSection == null && Node.NameOf(thiss.name).IndexOf('.') == -1)
			{
				return true;
			}
			return false;
		}

		//made up for the name of the new method implementation
		public static string MethodeImplName(MethodNode mn)
		{
			Node name = mn.name;

			Node owner = null;
			// A Map name splits into an owner chain on the left and the method name on the right.
			if (name.kind == Node.Kind.Map)
			{
				owner = ((BinaryOp)name).left;
				name = ((BinaryOp)name).right;
			}
			string Ret = string.Empty;
			// Each step peels the rightmost owner and prepends it with its generic parameters.
			// Example: Map(Map(A, B<T>), M) gives "B<T>." and then "A.B<T>.", and adding M yields
			// "A.B<T>.M".
			while (owner != null)
			{
				Node oldowner = owner;
				if (owner.kind == Node.Kind.Map)
				{
					owner = ((BinaryOp)oldowner).left;
					oldowner = ((BinaryOp)oldowner).right;
				}
				else
				{
					owner = null;
				}
				StringBuilder sb = new StringBuilder();
				if (oldowner.GenericParms != null && oldowner.GenericParms.Count > 0)
				{
					Boolean began = false;

					sb.Append("<");
					foreach (TypeParameterItemNode tpin in NewNodeHelper.CollectGenericParams(oldowner.GenericParms))
					{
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
					sb.Append(">");
				}
				Ret = ((Unresolved)oldowner).name + sb.ToString() + "." + Ret;
			}
			Ret += ((Unresolved)name).name;
			return Ret;
		}
	}
	static class NamedNode_Helper
	{
		public static bool ContainsDirective(NamedNode thiss, Modifiers m)
		{
			return thiss.directives != null && thiss.directives.Contains(m);
		}
	}


}
