namespace Elrevia.Together.OpenAPI3.Inspector
{
	/// <summary>Gives the inspector properties of a model element by its id.</summary>
	public interface IPropertyCollector
	{
		IProperty[] GetPropertiesInfo(int nId);
	}
}
