namespace Elrevia.Together.OpenAPI3.Inspector
{
	/// <summary>A group of properties in the inspector.</summary>
	public interface IPropertyCategory
	{
		string Id { get; }

		string DisplayName { get; }

		string Description { get; }

		string DisplayNameForProperty(IProperty prop);
	}
}
