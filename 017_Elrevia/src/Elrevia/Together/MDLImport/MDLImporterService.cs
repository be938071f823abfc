/*
 * Implements IMDLImporterService by handing each call to a new MDLImporter, so the project folder
 * and log file name never carry over between imports. Each method returns that importer's project
 * file path, or null on cancel.
 */
using Microsoft.Win32;
using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.OpenAPI3.IDECore;
using Elrevia.Together.OpenAPI3.MDL;
using VFS;

namespace Elrevia.Together.MDLImport
{
	/// <summary>
	/// Summary description for MDLImporterService.
	/// </summary>
	class MDLImporterService : Elrevia.Together.OpenAPI3.MDL.IMDLImporterService
	{
        public string RunMDLImport(string projectFileName, string destinationFolder, string templateFilePath) 
        {
			MDLImporter myMDLImporter = new MDLImporter();
            return myMDLImporter.RunMDLImport(projectFileName, destinationFolder, templateFilePath);
        }

        public string RunMDXImport(string projectFileName, string destinationFolder, string templateFilePath)
        {
            MDLImporter myMDLImporter = new MDLImporter();
            return myMDLImporter.RunMDXImport(projectFileName, destinationFolder, templateFilePath);
        }
    }
}
