namespace Elrevia.Together.OpenAPI3.Inspector
{
	/// <summary>An editor that offers a list of values.</summary>
	public interface IComboBoxPropertyEditor : IPropertyEditor
	{
		string[] GetValues();

		bool ExclusiveValues { get; }
	}
}
