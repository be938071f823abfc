namespace Elrevia.Together.OpenAPI3.MDL
{
	/// <summary>
	/// Imports a model file (MDL, MDX) into the project: served by the import module, called from the IDE's menu.
	/// </summary>
	public interface IMDLImporterService
	{
		string RunMDLImport(string projectFileName, string destinationFolder, string templateFilePath);

		string RunMDXImport(string projectFileName, string destinationFolder, string templateFilePath);
	}
}
