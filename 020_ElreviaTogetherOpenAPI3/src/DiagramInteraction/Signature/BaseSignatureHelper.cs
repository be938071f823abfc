/*
 * Parses and applies operation signatures written as name(params):type when a method is edited on
 * a diagram. RenameMethod gets the method's current signature from the abstract
 * GetOperationSignature, splits both old and new text with ParseSignature, and writes only the
 * parts that differ into the method's property map. ParseSignature takes the return type after the
 * last colon, then the text between the first "(" and last ")", and keeps the rest as the name.
 * IsValidSignature uses the same parser to check constructor and destructor names against the
 * class's "$name". Subclasses supply method lookup, creation and the signature text.
 */
using System;
using System.Drawing.Design;
using System.Text;
using System.Windows.Forms;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DiagramInteraction.Signature
{
	/// <summary>	
	/// Signature editing in all diagrams
	/// </summary>
	public abstract class BaseSignatureHelper : ISignatureHelper
	{
		/// <summary>
		/// Renames the method
		/// </summary>
		public virtual Entity RenameMethod(Entity method, string signature)
		{
			// A VetoException from any setPropertyValue call is swallowed, so a vetoed rename
			// keeps the properties already written and still returns the method.
			try
			{
				string name, type, param;
				// The old signature is requested in short form with types, so that it can be
				// parsed the same way as the edited text.
				string oldsignature = GetOperationSignature(method, true, true);
				if (ParseSignature(signature, out name, out type, out param))
				{
					string oldname, oldtype, oldparam;
					if (ParseSignature(oldsignature, out oldname, out oldtype, out oldparam))
					{
						if(type != null && oldtype != type)
						{
							((PropertyMap)method).setPropertyValue("$ReturnTypeName", type);
						}

						if (param != null && oldparam != param)
						{
							// Parameters get generated names before storing, and the name is
							// written together with them so that both change in one step.
							param = this.CreateRightParameters(param);
							((PropertyMap)method).setPropertyValue("$Params", param);
							((PropertyMap)method).setPropertyValue("$name", name);
						}
						else if (name != oldname)
						{
							((PropertyMap)method).setPropertyValue("$name", name);
						}
					}
				}
			}
			catch (VetoException)
			{}

			return method;
		}

		/// <summary>
		/// Get the method which has been moved to the specified class
		/// </summary>
		public abstract Entity FindMethod(string originalSignature, Entity clazz);
		/// <summary>
		/// Create the method by the specified signature
		/// </summary>
		public abstract Entity CreateMethodBySignature(string signature, Entity clazz);
		/// <summary>
		/// Inpect can we rename the method
		/// </summary>
		/// <returns></returns>
		public abstract bool CanRenameMethod(Entity method, string signature);
		/// <summary>
		/// Gets the label of the create operation
		/// </summary>
		/// <returns></returns>
		public abstract string GetCreateOperationLabel(string signature, Entity clazz);
		/// <summary>
		/// Gets the signature of the operation.
		/// </summary>
		public abstract string GetOperationSignature(Element element, bool shortForm, bool includeType, bool clsTypes);
		/// <summary>
		/// Checks whether the signature is valid
		/// </summary>
		public virtual bool IsValidSignature(string signature, Entity clazz)
		{
			bool ok = false;
			string name, type, param;
			if (ParseSignature(signature, out name, out type, out param))
			{
				// is constructor
				if (type == "")
				{
					// An empty type comes only from a trailing colon, e.g. "Foo():"; a signature
					// without a colon gives a null type and is accepted by the else branch.
					string className = ((PropertyMap)clazz).getPropertyValue("$name");
					if (name == className)
					{
						ok = true;
					}
					else if (name == ("~" + className))
					{
						// A "~Name" destructor form passes only when its parameter list is blank.
						ok = (param.Trim().Length == 0);
					}
				}
				else
				{
					ok = true;
				}
			}

			return ok;
		}

		protected virtual bool ParseSignature(string signature, out string name, out string type, out string param)
		{
			bool ok = false;
			param = "";
			type = "";
			name = "";
			if (signature != null && signature.Trim().Length > 0)
			{
				// A null type means no usable colon was found, so the text is left intact for the
				// parameter step.
				type = this.GetReturnType(signature);
				if (type != null)
				{
					signature = this.CutReturnType(signature);
				}
				param = this.GetParameters(signature);
				if (param != null)
				{
					signature = this.CutParameters(signature);
				}
				name = signature;
				ok = true;
			}

			return ok;
		}

		protected virtual string CreateRightParameters(string param)
		{
			StringBuilder sb = new StringBuilder();
			if (param != null && param.Length > 0)
			{
				string[] parts = param.Split(',');
				for (int i = 0; i < parts.Length; i++)
				{
					sb.Append(parts[i]);
					// Each type gets a positional name, so "int,string" becomes "int p0,string
					// p1".
					sb.Append(" p" + i);
					if (i < (parts.Length-1))
					{
						sb.Append(",");
					}
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// Gets the signature.
		/// </summary>
		protected virtual string GetOperationSignature(Element element, bool shortForm, bool includeType)
		{
			// Delegates to the abstract overload with clsTypes set to false.
			return this.GetOperationSignature(element, shortForm, includeType, false);
		}

		private string GetReturnType(string str)
		{
			string type = null;
			int lastDivider = str.LastIndexOf(":");
			// A colon at index 0 is ignored, since the name before it would be empty.
			if (lastDivider > 0)
			{
				if (lastDivider == str.Length)
				{
					type = "";
				}
				else 
				{
					// A colon followed by any parenthesis is not a return-type divider, e.g.
					// "f(a:int)" yields null, while "Add(int,int):bool" yields "bool".
					type = (str.IndexOfAny("()".ToCharArray(), lastDivider) < 0) ? str.Substring(lastDivider + 1) : null;
				}
			}
			return type;
		}

		private string CutReturnType(string str)
		{
			string result = str;
			if (this.GetReturnType(str) != null)
			{
				int lastDivider = str.LastIndexOf(":");
				result = (lastDivider > 0) ? str.Substring(0, lastDivider) : str;
			}
			return result;
		}

		private string GetParameters(string str)
		{
			string param = null;
			int openBrace = str.IndexOf("(");
			// A signature that starts with "(" has no name, so no parameters are taken from it.
			if (openBrace > 0)
			{
				// Using the last ")" keeps nested parentheses inside the parameter text.
				int closedBrace = str.LastIndexOf(")");
				if (closedBrace > openBrace)
				{
					param = str.Substring(openBrace + 1, closedBrace - openBrace - 1);
				}
			}

			return param;
		}

		private string CutParameters(string str)
		{
			string result = str;
			int openBrace = str.IndexOf("(");
			if (openBrace > 0)
			{
				int closedBrace = str.LastIndexOf(")");
				if (closedBrace > openBrace)
				{
					result = str.Substring(0, openBrace);
				}
			}
			return result;
		}
    }
}
