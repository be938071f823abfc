namespace Elrevia.Together.OpenAPI3.Inspector
{
	/// <summary>An editor that edits a value in its own dialog; null means cancelled.</summary>
	public interface IExternalPropertyEditor : IPropertyEditor
	{
		string EditValue(string val);
	}
}
