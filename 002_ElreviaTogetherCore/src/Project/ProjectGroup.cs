/*
 * Keeps the projects of one group keyed by their PlatformEntity name and offers lookup,
 * enumeration and internal add, remove, rename and clear.
 */
using System;
using System.Collections;

using VFS;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.IDECore.Project;

namespace Elrevia.Together.Core.Project{
    public class ProjectGroup : IIdeProjectGroup{
        private LinkedHashtable myProjects = new LinkedHashtable();

        #region IIdeProjectGroup Members
        public int ProjectCount{
            get{
                return myProjects.Count;
            }
        }

        public IIdeProject GetProject(string name){
            return myProjects[name] as IIdeProject;
        }

        public bool ContainsProject(string name){
            return myProjects.Contains(name);
        }

        public IIdeProjectEnumerator ProjectEnumerator{
            get{
                // The enumerator works on a copy of the values, so later adds or removals do not
                // change an enumeration in progress, whereas Projects returns the live collection.
                return new IdeProjectEnumerator(new ArrayList(myProjects.Values));
            }
        }

        public ICollection Projects{
			get {
				return myProjects.Values;
			}
        }

        #endregion


        #region private operations

        internal void AddProject(IIdeProject project) {
			// The project must be a PlatformEntity or the cast throws; a project whose name is
			// already present is ignored.
			if (!ContainsProject(((PlatformEntity)project).Name)) {
				myProjects.Add(((PlatformEntity)project).Name, project);
			}
		}

		internal void RemoveProject(IIdeProject project) {
			RemoveProject(((PlatformEntity)project).Name);
		}

		internal void RemoveProject(String name) {
			if (ContainsProject(name)) {
				myProjects.Remove(name);
			}
		}

		internal void RenameProject(String oldName, IIdeProject project) {
            if (ContainsProject(oldName)){
                myProjects.Remove(oldName);
                // Does nothing unless oldName is present; the new name then overwrites any project
                // already stored under it.
                myProjects[((PlatformEntity)project).Name] = project;
			}
		}

		internal void ClearProjects() {
			myProjects.Clear();
		}
		#endregion
	}
}
