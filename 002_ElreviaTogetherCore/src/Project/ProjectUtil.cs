/*
 * Joins a base path with a folder name, and returns null instead of throwing when combining fails.
 */
namespace Elrevia.Together.Core.Project
{
	using System;
	using System.IO;
	using VFS;
	using Elrevia.Studio.ToolsAPI;

	using Elrevia.Together.Core.Project;
	using Elrevia.Together.InternalAPI.Diagnostics;

	public class ProjectUtil
	{
		/// <summary>
		/// Combines the paths.
		/// </summary>
		/// <param name="path">The path.</param>
		/// <param name="folderName">Name of the folder.</param>
		/// <returns></returns>
		public static string CombinePaths(string path, string folderName)
		{
			// Dropping one leading separator keeps Path.Combine from treating the folder as
			// rooted; for example "\Models" under "C:\Proj" yields "C:\Proj\Models".
			if (folderName.Length > 0 && folderName[0].Equals(Path.DirectorySeparatorChar))
				folderName = folderName.Substring(1);

			string projectPath = null;
			try
			{
				projectPath = Path.Combine(path, folderName);
			} 
			catch (Exception exception)
			{
				DebugMonitor.TraceException(exception, exception);
			}

			return projectPath;
		}
	}
}
