/*
 * Serves the Visual Basic runtime assembly as a library project. The assembly is found from the
 * one that defines Microsoft.VisualBasic.DateAndTime, not from a path, and is cached in myAssembly
 * on first access. Name is the fixed IDENTITY, and the constructor seeds the root namespace
 * through Initialize.
 */
using System;
using System.Reflection;

using Elrevia.SCI;

namespace Elrevia.SCI.Impl.MSIL
{
  class ClsProjectLibraryMicrosoftBasicLib : ClsProjectLibrary, SciProject
  {
    public const string IDENTITY = "Microsoft.VisualBasic";

    private Assembly myAssembly = null;

    public ClsProjectLibraryMicrosoftBasicLib(VFS.PlatformProject pp) : base(pp)
    {
      Initialize();
    }
 

    #region SciIDEProjectExt Members
    
    public override String Name
    { 
      get 
      {
        return ClsProjectLibraryMicrosoftBasicLib.IDENTITY;
      } 
    }

    protected override Assembly ReferencedAssembly
    {
      get
      {
        if (null != myAssembly)
        {
          return myAssembly;
        }

        myAssembly = Assembly.GetAssembly(typeof(Microsoft.VisualBasic.DateAndTime));
        ClsLibImplState.Assert(null != myAssembly);
        return myAssembly;
      }
    }

    void SciProject.StartLoading(System.Action<SciProject> loaded)
    {
      // Runs the callback at once, the same as the base implementation.
      loaded(this);
    }
    #endregion

  }
}
