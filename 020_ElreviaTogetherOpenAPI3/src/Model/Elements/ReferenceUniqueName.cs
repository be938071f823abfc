namespace Elrevia.Together.OpenAPI3.Model.Elements
{
	/// <summary>The unique name of a reference.</summary>
	public interface ReferenceUniqueName : UniqueName
	{
	}
}
