/*
 * Registers the class diagram 2.0 extensions with the extension manager, in stages that follow the
 * plugin lifecycle. Preload registers only the MD model provider and then runs the base preload.
 * Load registers the resource, model, diagram, action and property providers, but only on its
 * first call. Install registers just the action provider.
 */
using System.Reflection;
using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.UMLDiagrams20.DiagramClass.Actions;
using Elrevia.Together.UMLDiagrams20.DiagramClass.Properties;
using Elrevia.Together.UMLDiagrams20.DiagramClass.Resources;
using Elrevia.Together.UMLDiagrams20.DiagramClass.ModelPerformers;
using Elrevia.Together.UMLDiagrams20.DiagramClass.Shapes;

namespace Elrevia.Together.UMLDiagrams20.DiagramClass
{
    /// <summary>
    /// Load the module manager logic.
    /// </summary>
    internal class DiagramModule : TogetherPlugin
    {
        /// <summary>
        /// Group key passed to every provider this module registers, so all of them are tied to the
        /// same group.
        /// </summary>
        private const string GROUP = "Module.Diagram.Class20";

        /// <summary>
        /// Pre-Load this package.
        /// </summary>
        public override void OnPreload ()
        {
            ExtensionManagerAccess.Manager.Load (new IExtensionProvider[]
                {
                    new MDModelProvider (GROUP),
                });
            // The base preload runs only after the MD model provider has been registered.
            base.OnPreload ();
        }

        /// <summary>
        /// Initializes the module.
        /// </summary>
        public override void OnLoad()
        {
            // Once Loaded is true, further calls return at once, so the five providers are not
            // registered a second time.
            if (Loaded)
                return;

            // The flag is set before the providers load, so a call to OnLoad that happens during
            // loading also returns early.
            Loaded = true;

            ExtensionManagerAccess.Manager.Load (new IExtensionProvider[]
                {
                    new ResourceProvider (GROUP),
                    new ModelProvider (GROUP),
                    new DiagramProvider (GROUP),
                    new ActionProvider (GROUP),
                    new PropertyProvider(GROUP),
                });
        }

        /// <summary>
        /// It is called when the module is installed for the first time
        /// </summary>
        public override void OnInstall ()
        {
            // Install registers only the action provider, not the full set that OnLoad registers.
            ExtensionManagerAccess.Manager.Load(new ActionProvider(GROUP));
        }
    }
}
