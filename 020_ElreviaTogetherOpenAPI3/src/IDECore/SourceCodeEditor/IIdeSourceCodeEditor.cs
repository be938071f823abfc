namespace Elrevia.Together.OpenAPI3.IDECore.SourceCodeEditor
{
	/// <summary>The IDE's active source document.</summary>
	public interface IIdeSourceCodeEditor
	{
		string GetActiveDocumentFullName();

		int GetActiveDocumentSelectionAbsoluteCharOffset();

		string GetActiveDocumentProject();
	}
}
