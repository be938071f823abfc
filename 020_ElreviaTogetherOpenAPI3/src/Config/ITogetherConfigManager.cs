/*
 * Finds configurations at default, solution, project, diagram and named-file scope, and maps each
 * scope to its config file name. A diagram is addressed by a uin string, and a project by name,
 * full name or IIdeProject. Project and diagram configs can be removed, and renaming a config
 * reports success as a bool.
 */
using Elrevia.Together.OpenAPI3.IDECore.Project;

namespace Elrevia.Together.OpenAPI3.Config
{
	///<exclude/>
	public interface ITogetherConfigManager
	{
		IDesignerConfig GetDefaultConfig ();
		
		IDesignerConfig GetConfigForSolution ();
		IDesignerConfig GetConfigForProject (string projectName);
		IDesignerConfig GetConfigForDiagram (string diagramUin);
		
		IDesignerConfig GetNamedConfig (string fileName);

		void RemoveConfigForProject (string projectName);
		void RemoveConfigForDiagram (string diagramUin);
	
		bool RenameConfig (string OldConfigFileName, string NewConfigFileName);

		string GetConfigFileForSolution ();
		string GetConfigFileForProject (IIdeProject project);
		string GetConfigFileForProject (string projectFullName);
		string GetConfigFileForDiagram (string diagramUin);
		string GetConfigFileForDiagramFile (string diagramFileName);
		
		void HandleOldSolutionAndProjectConfigs ();
	}
}
