/*
 * Keeps, per project, a lazily loaded table from namespace qualified name to folder path, backed
 * by project configuration items whose names start with "namespaceFolder.". A project's table is
 * read from configuration on its first lookup and then served from memory, while setFolder and
 * renameNamespace change the table and write through to configuration. The empty-string key of
 * each table holds the project root folder. reset drops all tables, so the next lookup reloads
 * from configuration.
 */
using System;
using System.Collections;
using Elrevia.Together.InternalAPI.Util.Persistence;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.ModelPerformers.Properties{
	/// <summary>
	/// Cache implemenation for NamespaceFolderPropertyPerformer
	/// </summary>
	internal class NamespaceFolderCache
	{
		private NamespaceFolderCache() { }
		private Hashtable myProject2folderTable=new Hashtable();
		private static NamespaceFolderCache ourInstance;
		
		internal static NamespaceFolderCache Instance
		{
			get
			{
				if (ourInstance == null)
				{
					ourInstance=new NamespaceFolderCache();
				}
				return ourInstance;
			}
		}

		public void reset()
		{
			myProject2folderTable.Clear();
		}
		public string getFolder(string namespacePuin)
		{
			string project;
			// The unique name gives both the project, which picks the table, and the qualified
			// name, which is the key; if either cannot be derived, the lookup returns null.
			string qualifiedName = UniqueNameUtil.convertUin2Qualified(namespacePuin, out project);
			if (project == null|| qualifiedName == null)
			{
				return null;
			}
			Hashtable folderTable = getFolderTable(project);
			return (string)folderTable[qualifiedName];
		}

		public string getProjectRoot(string projectName)
		{
			Hashtable folderTable = getFolderTable(projectName);
			// The root is cached under the empty-string key, so the project lookup runs again only
			// while no non-null root is stored.
			string result = (string) folderTable[string.Empty];
			if (result == null)
			{
				result = NamespaceFolderThrall.getProjectRootFolder(projectName);
				folderTable[string.Empty] = result;
			}
			return result;
		}

		public void setFolder(string namespacePuin, string path)
		{
			string project;
			string qualifiedName = UniqueNameUtil.convertUin2Qualified(namespacePuin, out project);
			if (project == null|| qualifiedName == null)
			{
				return ;
			}
			Hashtable folderTable = getFolderTable(project);
			folderTable[qualifiedName] = path;
			updateNamespaceInConfig(project, qualifiedName, path);
		}
		
		//Add or update namespace info in project configuration
		private void updateNamespaceInConfig(string project, string qualifiedName, string path)
		{
			try
			{
				string name="namespaceFolder."+qualifiedName;

				IDesignerConfig config=TogetherConfigManagerAccess.Instance.GetConfigForProject(project);
				IDesignerConfigItem ci=config.Items[name];
				// The item name matches the prefix that readProjectCache strips. A null path
				// creates no item and leaves an existing one unchanged, so only Save runs.
				if (ci == null)
				{
					if (path != null)
					{
						ci = config.CreateItem(name, typeof(string), path);
					}
				}
				else
				{
					if (path != null)
					{
						ci.Value = path;
					}
				}
				config.Save();
			}catch(Exception e)
			{
				// Failures are logged and swallowed, so the in-memory table keeps the new value
				// even when saving fails.
				Elrevia.Together.InternalAPI.Diagnostics.GlobalLog.Instance.TraceException("ModelPerformers", this, e);
			}
		}

		public void renameNamespace(string project, string oldQn, string newQn, bool keepOldName)
		{
			Hashtable folderTable = getFolderTable(project);
			string path = (string)folderTable[oldQn];
			// Only a namespace with a known folder is moved. The in-memory table gains the new
			// name only when keepOldName is true, but configuration always receives the path under
			// the new name.
			if (path != null)
			{
				if (keepOldName)
				{
					folderTable[newQn] = path;
				}
				folderTable.Remove(oldQn);
				updateNamespaceInConfig(project, oldQn, null);
				updateNamespaceInConfig(project, newQn, path);
			}
		}

		private Hashtable readProjectCache(string projectName)
		{
			Hashtable result=new System.Collections.Hashtable();
			IDesignerConfig config=TogetherConfigManagerAccess.Instance.GetConfigForProject(projectName);
			foreach (IDesignerConfigItem item in config)
			{
				if (item.Name.StartsWith("namespaceFolder."))
				{
					string qualifiedName=item.Name.Substring("namespaceFolder.".Length);
					result[qualifiedName]=item.Value as string;
				}
			}
			return result;
		}

		private Hashtable getFolderTable(string projectName)
		{
			Hashtable result=(Hashtable) myProject2folderTable[projectName];
			if (result == null)
			{
				result=readProjectCache(projectName);
				myProject2folderTable[projectName]=result;
			}
			return result;
		}
	}
}
