namespace Elrevia.Together.OpenAPI3.Inspector
{
	/// <summary>What the inspector shows of a property, apart from its value.</summary>
	public interface IPropertyDescriptor
	{
		string DisplayName { get; }

		string Description { get; }

		string DefaultValue { get; }

		IPropertyEditor Editor { get; }

		IPropertyCategory Category { get; }

		PropertyAttributes Attributes { get; }

		string[] GetValues();
	}
}
