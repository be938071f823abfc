using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.DiagramInteraction.Signature
{
	/// <summary>
	/// Hands each signature request to the helper of the element's language ("design", "msil",
	/// "delphi", ...); the language modules add their helpers at postload. An element whose
	/// language has no helper goes to the "design" helper.
	/// </summary>
	public sealed class SignatureProcessor
	{
		private const string DEFAULT_LANGUAGE = "design";

		private static readonly SignatureProcessor ourInstance = new SignatureProcessor();

		private readonly Hashtable myHelpers = new Hashtable();

		private SignatureProcessor()
		{
		}

		public static SignatureProcessor Instance
		{
			get { return ourInstance; }
		}

		public void AddSignatureHelper(string language, ISignatureHelper helper)
		{
			myHelpers[language] = helper;
		}

		public Entity CreateMethodBySignature(string signature, Entity clazz)
		{
			ISignatureHelper helper = GetHelper(clazz);
			return helper == null ? null : helper.CreateMethodBySignature(signature, clazz);
		}

		public bool CanRenameMethod(Entity method, string signature)
		{
			ISignatureHelper helper = GetHelper(method);
			return helper != null && helper.CanRenameMethod(method, signature);
		}

		public Entity RenameMethod(Entity method, string signature)
		{
			ISignatureHelper helper = GetHelper(method);
			return helper == null ? method : helper.RenameMethod(method, signature);
		}

		public string GetOperationSignature(Element element)
		{
			return GetOperationSignature(element, false, false);
		}

		public string GetOperationSignature(Element element, bool shortForm, bool includeType)
		{
			ISignatureHelper helper = GetHelper(element);
			return helper == null ? "" : helper.GetOperationSignature(element, shortForm, includeType, false);
		}

		public bool IsValidSignature(string signature, Entity clazz)
		{
			ISignatureHelper helper = GetHelper(clazz);
			return helper != null && helper.IsValidSignature(signature, clazz);
		}

		/// <summary>
		/// Asked by the in-place and property editors before they set a message's operation text:
		/// empty text (unbinding) and a quoted template pass, any other text must be a signature
		/// the element's helper accepts.
		/// </summary>
		public bool CanSetSignatureUI(Entity link, string signature)
		{
			string text = signature == null ? "" : signature.Trim();
			if (text.Length == 0 || (text.Length > 2 && text.StartsWith("'") && text.EndsWith("'")))
			{
				return true;
			}
			return IsValidSignature(signature, link);
		}

		public Entity FindMethod(string originalSignature, Entity clazz)
		{
			ISignatureHelper helper = GetHelper(clazz);
			return helper == null ? null : helper.FindMethod(originalSignature, clazz);
		}

		private ISignatureHelper GetHelper(Element element)
		{
			string language = null;
			Entity entity = element == null ? null : ModelSearchHelper.GetEntity(element);
			if (entity != null)
			{
				language = entity.getPropertyValue("$language");
			}
			ISignatureHelper helper = language == null ? null : (ISignatureHelper)myHelpers[language];
			return helper != null ? helper : (ISignatureHelper)myHelpers[DEFAULT_LANGUAGE];
		}
	}
}
