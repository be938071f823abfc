/*
 * Creates library projects for the msil language and supplies its language helper, choosing the
 * project class by the platform project's name.
 */
using System;

using Elrevia.SCI;

namespace Elrevia.SCI.Impl.MSIL
{
  public class MSILPlugin : SciPlugin
  {
    SciProjectExt SciPlugin.CreateProject( VFS.PlatformProject platformProject )
    {
      // mscorlib and Microsoft.VisualBasic get dedicated classes. Any other project is backed only
      // by its first file, since the loop returns on its first pass, and a project with no files
      // yields null.
      if( platformProject.Name.Equals( "mscorlib" ) )
        return new ClsProjectLibraryMsCorLib( platformProject );
      else if( platformProject.Name.Equals( "Microsoft.VisualBasic" ) )
        return new ClsProjectLibraryMicrosoftBasicLib( platformProject );
      else
        foreach( VFS.PlatformFile pf in platformProject.Files )
          return new ClsProjectLibraryRef( platformProject, platformProject.Name, pf.FullName );

      return null;
    }

    SciLanguageHelper SciPlugin.SciLanguageHelper
    {
	  get
	  {
		// A new helper instance is created on each read.
		return new ClsLanguageHelperMSIL();
	  }
    }

    void SciPlugin.DestroyProject( SciProject project )
    {
    }

    string SciPlugin.Language
    {
	  get
	  {
		return "msil";
	  }
    }

  }
}
