/*
 * Hooks the deployment diagram into the host in three stages: preload registers the metadata
 * provider; load registers resources, model performers, shapes, actions and properties; install
 * registers the action provider alone. Every provider gets the same group name.
 */
using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.OpenAPI3.ModuleManager;

namespace Elrevia.Together.UMLDiagrams20.DiagramDeployment {
  class DiagramModule : TogetherPlugin {

    private const string GROUP = "Module.Diagram.Deployment20";

    /* Adding the model plugins. */
    public override void OnPreload() {

      ExtensionManagerAccess.Manager.Load(new IExtensionProvider[] {
        new ModelPerformers.MDModelProvider(GROUP)
      });
                                 
      base.OnPreload();
    }

    /* Adding of the core module. */
    public override void OnLoad() {

      // Loaded guards OnLoad, so a repeat call does not register the five providers a second time.
      if (Loaded) {
        return;
      }

      Loaded = true;

      ExtensionManagerAccess.Manager.Load(new IExtensionProvider[] {
        new Resources.ResourceProvider(GROUP),
        new ModelPerformers.ModelProvider(GROUP),
        new Shapes.DiagramProvider(GROUP),
        new Actions.ActionProvider(GROUP),
        new Properties.PropertyProvider(GROUP),
      });

    }

    public override void OnInstall() {

      ExtensionManagerAccess.Manager.Load(new Actions.ActionProvider(GROUP));

    }

  }
}
