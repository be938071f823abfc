using System.Collections.Specialized;

namespace Elrevia.Together.OpenAPI3.IDECore.Project
{
	/// <summary>The IDE's projects, and which of them have modelling support.</summary>
	public interface IIdeProjectManager
	{
		IIdeProjectGroup IdeGroup { get; }

		IIdeProjectGroup SupportedGroup { get; }

		bool IsSupported(string projectName);

		string ProjectGroupPath { get; }

		string GetLibrariesModelSupportFolderPath();

		string GetLibrarySupportFolderPath(string libName);

		void AddProjectSupport(IIdeProject project);

		void RemoveProjectSupport(IIdeProject project, bool markAsRemoved);

		void ReloadProject(IIdeProject project);

		void UpdateProjectsSupport(StringCollection projectNamesToSupport);
	}
}
