namespace Elrevia.Together.OpenAPI3.Inspector
{
	/// <summary>A property shown in the inspector.</summary>
	public interface IProperty : IPropertyDescriptor
	{
		string PropertyName { get; }

		string Value { get; set; }

		IProperty[] GetChildProperties();

		event PropertySetEventHandler OnPropertySetting;

		event PropertySetEventHandler OnPropertySet;
	}
}
