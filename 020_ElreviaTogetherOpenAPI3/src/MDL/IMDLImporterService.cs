namespace Elrevia.Together.OpenAPI3.MDL
{
	/// <summary>
	/// Imports a model file into the project: the file name of the project, its folder and its full path.
	/// Returns the project file path when the import ends with OK, and null otherwise.
	/// </summary>
	public interface IMDLImporterService
	{
		string RunMDLImport(string projectFileName, string destinationFolder, string templateFilePath);
		string RunMDXImport(string projectFileName, string destinationFolder, string templateFilePath);
	}
}
