using Elrevia.Together.OpenAPI3.Extensibility;

namespace Elrevia.Together.DesignModel.DSModel.Impl
{
  /// <summary>
  /// Creates the design model when the plug-ins start, so that it hears the first project get
  /// model support.
  /// </summary>
  public class DSModelModule : TogetherPlugin
  {
    public override void OnPreload() {
      base.OnPreload();
      if (DesignModelAccess.Model == null) {
        DSModelInitializer.Init();
      }
    }

    public override void OnLoad() {
      Loaded = true;
    }
  }
}
