// Stand-in for the host IDE's Delphi parser (moved from 031 src/Elrevia/Studio): error texts of the scanner.
using Elrevia.Globalization;
using System.Resources;
using System.Reflection;

namespace Elrevia.Studio
{
  // WARNING: DO NOT USE THIS CLASS IN DefInsight etc! It is unlikely that this
  // code will pass a release signing process in that assembly. Extract the
  // resource (e.g. as a Spartan resource) and call GlobalResources.GetString
  // instead.
  //
  [System.Serializable]
  class GlobalResources
  {
    // cache off the rm
    //
    private static ResourceStringManager rm;

    /// <summary>
    /// The manager is created lazily on first use. A lookup that throws returns the key itself as
    /// the text.
    /// </summary>
    public static string GetString( string name )
    {
      // if the resource string manager is null
      // create it.
      //
      if ( rm == null ) {
        Assembly assemblyobject = typeof( GlobalResources ).Assembly;
        // The resource base name is built from the assembly's short name.
        rm = new ResourceStringManager( assemblyobject.GetName().Name + ".parser.ResourceStrings", assemblyobject );
      }
      // now get the string!
      //
      try {
        return rm.GetString( name );
      } catch {
        // do nothing, we'll return the default anyway
        //
        return name;
      }
    }
  }
}
