/*
 * Connects Delphi to the SCI plugin layer by wrapping platform projects in DelphiProject and
 * reporting "delphi" as the language. DestroyProject does nothing.
 */
using Elrevia.SCI;
using VFS;
using Elrevia.SCI.Impl.Common;
using PlatformProject = VFS.PlatformProject;

namespace Elrevia.SCI.Impl.Delphi {
internal class DelphiPlugin : SciPlugin {

  public DelphiPlugin() {}
  
  #region SciPlugin Members

		public SciProjectExt CreateProject(PlatformProject platformProject) {
			return new DelphiProject(platformProject);
		}

		/// <summary>
		/// Created on the first read of SciLanguageHelper and reused afterwards.
		/// </summary>
		private SciLanguageHelper myHelper;

		public SciLanguageHelper SciLanguageHelper {
			get {
				if (myHelper == null) {
					myHelper = new DelphiLanguageHelper();
				}
				return myHelper;
			}
		}

		public void DestroyProject(SciProject project) {}

		public string Language {
			get { return "delphi"; }
		}
  #endregion
}

}
