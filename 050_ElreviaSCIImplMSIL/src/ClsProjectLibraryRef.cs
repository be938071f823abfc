/*
 * Serves an assembly file, given by path, as a library project whose display name comes from the
 * caller. ReferencedAssembly loads the file with Assembly.LoadFrom on first access and caches the
 * result. A null or empty path, or a failed load, yields null, which GetClassesNames, FindLibClass
 * and buildNamespaces treat as an assembly with no types.
 */
using System;
using System.Reflection;
using Elrevia.SCI;

namespace Elrevia.SCI.Impl.MSIL
{
  class ClsProjectLibraryRef : ClsProjectLibrary, SciProject
  {
    private string _name;
    private string _path;
    Assembly myAssembly;

    public ClsProjectLibraryRef(VFS.PlatformProject pp, string name, string path) : base(pp)
    {
      _name = name;
      _path = path;
      Initialize();
    }

    #region SciIDEProjectExt Members
    
    public override String Name
    { 
      get 
      {
        return _name;
      } 
    }

    protected override Assembly ReferencedAssembly
    {
      get
      {
        if (_path == null || _path.Length == 0)
        {
          return null;
        }

        if (null != myAssembly)
        {
          return myAssembly;
        }

        try
        {
          myAssembly = Assembly.LoadFrom(_path);
          ClsLibImplState.Assert(null != myAssembly);
        }

        catch
        { 
          // A failed load is not remembered: myAssembly stays null, so each later access tries
          // LoadFrom again.
          myAssembly = null;
        }
      
        return myAssembly;
      }
    }

    void SciProject.StartLoading(System.Action<SciProject> loaded)
    {
      loaded(this);
    }
    #endregion

  }
}
