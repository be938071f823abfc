namespace Elrevia.Together.OpenAPI3.Inspector
{
	/// <summary>Decides whether a value may be set.</summary>
	public interface IPropertyValidator
	{
		bool CanSetValue(string propValue);
	}
}
