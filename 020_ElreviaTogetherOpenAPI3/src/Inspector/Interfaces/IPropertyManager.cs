namespace Elrevia.Together.OpenAPI3.Inspector
{
	/// <summary>The registry of inspector editors and categories.</summary>
	public interface IPropertyManager
	{
		IInspectableObject GetInspectableObject(int nId);

		IPropertyCategory GetCategory(string categoryId);

		IPropertyEditor GetEditor(string id);
	}
}
