namespace Elrevia.Together.OpenAPI3.Inspector
{
	/// <summary>Binds a property factory id to metaclasses, optionally for one language.</summary>
	public interface IPropertyInfo
	{
		string Id { get; }

		string Language { get; }

		string[] GetMetaclasses();
	}
}
