/*
 * A root namespace that makes sure the project is loaded before listing anything. Its objects are
 * its child virtual elements plus the classes of every project file, collected file by file rather
 * than from declarations, and typedefs are not added.
 */
namespace Elrevia.SCI.Impl.Common.Source {
	using System.Collections;
	using Elrevia.SCI;


	public class SourceRootNamespace : SourceNamespace {
		public SourceRootNamespace(string name, SourceNamespace parent, SourceProject project) : base(name, parent, project) {}

		public override ICollection GetNamespaces() {
			project.EnsureProjectLoaded();
			
			return base.GetNamespaces();
		}

		internal override ArrayList GetObjects() {
			project.EnsureProjectLoaded();
			
			ArrayList toret = new ArrayList();

			toret.AddRange(ChildVirtualElements);

			foreach (SourceFile f in this.project.files.Values) {
				f.Classes(toret);
			}
			
			return toret;
		}
	}
}
