/*
 * Declares the signature operations on model entities. From a signature string, an implementation
 * creates, finds, validates and renames methods in a class entity and builds a create-operation
 * label. It also renders an element's operation signature in short or full form, with or without
 * types.
 */
namespace Elrevia.Together.DiagramInteraction.Signature
{
	using Element = Elrevia.Together.OpenAPI3.Model.Elements.Element;
	using Entity = Elrevia.Together.OpenAPI3.Model.Elements.Entity;

	public interface ISignatureHelper
	{
		Entity CreateMethodBySignature(
					string signature,
					Entity clazz
					);

		bool CanRenameMethod(
					Entity method,
					string signature
					);

		Entity RenameMethod(
					Entity method,
					string signature
					);

		string GetOperationSignature(
					Element element,
					bool shortForm,
					bool includeType,
					bool clsTypes
					);

		bool IsValidSignature(
					string signature,
					Entity clazz
					);

		Entity FindMethod(
					string originalSignature,
					Entity clazz
					);

		string GetCreateOperationLabel(
					string signature,
					Entity clazz
					);
	}
}
