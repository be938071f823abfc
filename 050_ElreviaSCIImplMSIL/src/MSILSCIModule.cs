/*
 * Hooks MSIL support into the host on load. The Loaded flag keeps repeated OnLoad calls on the
 * same instance from registering the plugin twice.
 */
using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.SCI;
using Elrevia.SCI.Impl.MSIL;

namespace Elrevia.SCI.Impl.MSIL
{
  public class MSILSCIModule : TogetherPlugin
  {
    public override void OnLoad()
    {
      if( Loaded == false )
      {
        MSIL.Init();
        Loaded = true;
      }
    }

  }
}
