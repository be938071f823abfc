namespace Elrevia.Together.OpenAPI3.Inspector
{
	/// <summary>An editor of property values.</summary>
	public interface IPropertyEditor
	{
		string Id { get; }

		PropertyEditorType EditorType { get; }

		IPropertyValueConverter Converter { get; }

		IPropertyValidator Validator { get; }

		bool IsModalEditorActive { get; }
	}
}
