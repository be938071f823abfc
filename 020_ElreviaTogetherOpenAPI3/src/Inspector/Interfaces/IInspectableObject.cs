namespace Elrevia.Together.OpenAPI3.Inspector
{
	/// <summary>An object the inspector shows the properties of.</summary>
	public interface IInspectableObject
	{
		string Name { get; }

		string Type { get; }

		IProperty[] GetProperties();
	}
}
