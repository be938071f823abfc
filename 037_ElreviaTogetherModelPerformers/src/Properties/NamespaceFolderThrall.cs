/*
 * Derives a namespace's folder relative to its project root. It first uses the files holding the
 * namespace's classes in the code model. Otherwise it takes the nearest ancestor with a cached
 * folder and adds the names of the entities in between.
 */
using System.Collections;
using System.IO;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.OpenAPI3.Model.Elements;
using VFS;

using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.SCI;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.ModelPerformers.Properties{
	/// <summary>
	/// Helper class to estimate the folder of a namespace and to find the root folder of a project.
	/// </summary>
	internal class NamespaceFolderThrall {
		
		public static string estimateFolderForNamespace(Entity ns)
		{
			string path=null;
			
			SciNamespace sNs=(SciNamespace) SciHelperAccess.SciHelper.FindSciElement(ns);
			if (sNs!=null)
			{
				string projectRoot=getProjectRootFolder(sNs.Project.Name);
				// Each class whose file lies under the project root overwrites path, so the last
				// such class decides.
				foreach (SciClass sClass in sNs.Classes)
				{
					SciFile containFile=null;
					try{
						containFile=sClass.ContainingFile;
					}catch{
					}
					string sciPath=null;
					if (containFile!=null)
					{
						sciPath=containFile.QualifiedName;
					}
					if (sciPath!=null)
					{
						if (sciPath.StartsWith(projectRoot))
						{
							sciPath=sciPath.Substring(projectRoot.Length);
							sciPath=Path.GetDirectoryName(sciPath);
							path=sciPath;
						}
					}
				}
			}
			if (path == null)
			{
				ArrayList names = new ArrayList();
				Entity model = ns.getModel();
				Entity cur;
				string base_folder = null;
				// Walks up from the namespace and stops before the entity directly under the
				// model. Entities passed before the first ancestor with a cached folder are
				// collected, then reversed to outermost-first. Example: base "src" with collected
				// C, B gives "src\B\C\", which is trimmed to "src\B\C".
				for (cur = ns; cur.getParent() != model; cur = cur.getParent())
				{
					string v = NamespaceFolderCache.Instance.getFolder(cur.getUniqueName().getUin());
					if (v != null)
					{
						base_folder = v;
						break;
					}
					names.Add(cur);
				}
				names.Reverse();
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				if (base_folder != null)
				{
					sb.Append(base_folder);
					if (!base_folder.EndsWith(Path.DirectorySeparatorChar.ToString()))
					{
						sb.Append(Path.DirectorySeparatorChar);
					}
				}
				foreach (Entity e in names)
				{
					string name=e.getPropertyValue("$name");
					sb.Append(name);
					sb.Append(Path.DirectorySeparatorChar);
				}
				path = sb.ToString();
			}

			return path.Trim(Path.DirectorySeparatorChar);
		}

		public static string getProjectRootFolder(string projectName)
		{
			IIdeProject project=ProjectManagerAccess.Instance.SupportedGroup.GetProject(projectName);
			// The project is looked up by name in the supported group and read as a
			// PlatformProject.
			return ((PlatformProject) project).Folder;
		}
	}
}
