namespace Elrevia.Together.OpenAPI3.Inspector
{
	/// <summary>Converts between a stored property value and the text shown for it.</summary>
	public interface IPropertyValueConverter
	{
		string ConvertFromDisplayValue(string displayValue);

		string ConvertToDisplayValue(string val);
	}
}
