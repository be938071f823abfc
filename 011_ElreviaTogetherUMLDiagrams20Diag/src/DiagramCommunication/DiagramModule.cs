/*
 * Plugin entry point for the communication diagram module. Preload registers the diagram metadata
 * provider before the base preload runs, and load registers the resource, model, diagram, action
 * and property providers in one call. Install registers only the actions.
 */
using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.OpenAPI3.ModuleManager;

using Elrevia.Together.UMLDiagrams20.DiagramInteraction.DiagramCommunication.Actions;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.DiagramCommunication.ModelPerformers;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.DiagramCommunication.Resources;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.DiagramCommunication.Shapes;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.DiagramCommunication.Properties;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.DiagramCommunication
{
    internal class DiagramModule : TogetherPlugin
    {
        private const string GROUP = "Module.Diagram.Communication20";

        public override void OnPreload()
        {
            ExtensionManagerAccess.Manager.Load(
                new MDModelProvider(GROUP));

            base.OnPreload();
        }

        public override void OnLoad()
        {
            // The Loaded flag keeps a repeated OnLoad call from registering the providers a second
            // time.
            if (Loaded)
                return;
            Loaded = true;

            ExtensionManagerAccess.Manager.Load(
                new ResourceProvider(GROUP),
                new ModelProvider(GROUP),
                new DiagramProvider(GROUP),
                new ActionProvider(GROUP),
                new PropertyProvider(GROUP));
        }

        public override void OnInstall()
        {
            // OnInstall neither checks nor sets Loaded, so each call creates and loads a new
            // ActionProvider.
            ExtensionManagerAccess.Manager.Load(new ActionProvider(GROUP));
        }
    }
}
