/*
 * Serves the core runtime library as a library project. Its assembly is the one defining
 * System.Int16, resolved on first access and cached in myAssembly. Name is the fixed IDENTITY, and
 * the constructor seeds the root namespace through Initialize.
 */
using System;
using System.Reflection;

using Elrevia.SCI;
namespace Elrevia.SCI.Impl.MSIL
{
  class ClsProjectLibraryMsCorLib : ClsProjectLibrary, SciProject
  {
    public const string IDENTITY = "mscorlib";

    private Assembly myAssembly = null;

    public ClsProjectLibraryMsCorLib(VFS.PlatformProject pp) : base(pp)
    {
      Initialize();
    }
 

    #region SciIDEProjectExt Members
    
    public override String Name
    { 
      get 
      {
        return ClsProjectLibraryMsCorLib.IDENTITY;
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

        myAssembly = Assembly.GetAssembly(typeof(System.Int16));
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
