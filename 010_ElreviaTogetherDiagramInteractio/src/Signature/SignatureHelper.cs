using System;
using Elrevia.Together.DiagramInteraction.Util;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.DiagramInteraction.Signature
{
	/// <summary>
	/// Signatures of design-model operations ("name(params):type", from the operation's own
	/// properties): the helper the processor falls back to for any language without its own.
	/// </summary>
	public class SignatureHelper : BaseSignatureHelper
	{
		private const string OPERATION_RC = "rc:design:Operation";

		public override string GetOperationSignature(Element element, bool shortForm, bool includeType, bool clsTypes)
		{
			return ActionUtil.GetDesignOperationSignature(element, includeType);
		}

		/// <summary>
		/// The operation of the class whose signature is the given one, compared with and
		/// without its return type; null when the class has none.
		/// </summary>
		public override Entity FindMethod(string originalSignature, Entity clazz)
		{
			if (clazz == null || originalSignature == null)
			{
				return null;
			}
			string wanted = Normalize(originalSignature);
			EntityEnumeration children = clazz.childEntities();
			while (children.hasMoreElements())
			{
				Entity child = children.next();
				if (child.isDeleted() || !ActionUtil.IsOperation(child))
				{
					continue;
				}
				if (wanted == Normalize(GetOperationSignature(child, true, true, false))
					|| wanted == Normalize(GetOperationSignature(child, true, false, false)))
				{
					return child;
				}
			}
			return null;
		}

		/// <summary>
		/// A new operation of the class, named, typed and with parameters as the signature says.
		/// </summary>
		public override Entity CreateMethodBySignature(string signature, Entity clazz)
		{
			if (clazz == null || !IsValidSignature(signature, clazz))
			{
				return null;
			}
			Entity method = clazz.createChildEntity(OPERATION_RC, null);
			if (method != null)
			{
				RenameMethod(method, signature);
			}
			return method;
		}

		public override bool CanRenameMethod(Entity method, string signature)
		{
			return method != null && !method.isDeleted() && IsValidSignature(signature, method.getParent());
		}

		public override string GetCreateOperationLabel(string signature, Entity clazz)
		{
			string className = clazz == null ? "" : clazz.getPropertyValue("$name");
			string format = ResourcesAccess.ResManager.CallerResourceProvider().GetString("Signature.CreateOperation.Text");
			return String.Format(format ?? "Create operation {0} in {1}", signature, className);
		}

		/// <summary>
		/// The signature without blanks and parameter names ("op(int a, string b):int" gives
		/// "op(int,string):int").
		/// </summary>
		private static string Normalize(string signature)
		{
			string text = signature.Trim();
			int open = text.IndexOf('(');
			int close = text.LastIndexOf(')');
			if (open >= 0 && close > open)
			{
				string[] parts = text.Substring(open + 1, close - open - 1).Split(',');
				for (int i = 0; i < parts.Length; i++)
				{
					string p = parts[i].Trim();
					int blank = p.LastIndexOf(' ');
					parts[i] = blank > 0 ? p.Substring(0, blank).Trim() : p;
				}
				text = text.Substring(0, open) + "(" + String.Join(",", parts) + ")" + text.Substring(close + 1);
			}
			return text.Replace(" ", "");
		}
	}
}
