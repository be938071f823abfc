/*
 * Registers the interaction diagram module with the extension manager in three phases, all under
 * one group name. Preload registers only the model provider named MDModelProvider, and then runs
 * the base preload. Load runs once, guarded by Loaded: it registers the resource, model, diagram,
 * action and property providers, then reserves the property names declared by each properties
 * class. Install registers only the action provider.
 */
using System;

using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Actions;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.ModelPerformers;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Properties;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Resources;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes;
using System.Reflection;

using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Persistence;



namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction {
    class DiagramModule : TogetherPlugin {

        private const string GROUP = "Module.Diagram.Sequence20";

        public override void OnPreload() {

            ExtensionManagerAccess.Manager.Load(new IExtensionProvider[] {
                new MDModelProvider(GROUP)});

            base.OnPreload();
        }

        public override void OnLoad() {
            // Loaded is set before any provider is loaded, so a repeated call returns at once and
            // the providers are never registered twice.
            if (Loaded) {
                return;
            }
            Loaded = true;

            ExtensionManagerAccess.Manager.Load(
                new IExtensionProvider[] {
                    new ResourceProvider(GROUP),
                    new ModelProvider(GROUP),
                    new DiagramProvider(GROUP),
                    new ActionProvider(GROUP),
                    new PropertyProvider(GROUP)});

            reserveModelProperties(typeof(SequenceDiagramProperties));
            reserveModelProperties(typeof(CommunicationDiagramProperties));

            reserveModelProperties(typeof(InteractionProperties));

            reserveModelProperties(typeof(LifelineProperties));


            reserveModelProperties(typeof(InvocationProperties));
            reserveModelProperties(typeof(ExecutionProperties));

            reserveModelProperties(typeof(CombinedFragmentProperties));
            reserveModelProperties(typeof(InteractionOperandProperties));
            reserveModelProperties(typeof(InteractionConstraintProperties));
            reserveModelProperties(typeof(InteractionOccurenceProperties));

            reserveModelProperties(typeof(MessageProperties));
            reserveModelProperties(typeof(ReturnProperties));
            reserveModelProperties(typeof(MessageArgumentProperties));

            reserveModelProperties(typeof(OperatorHolderProperties));

	        reserveModelProperties(typeof(StateInvariantProperties));
            
        }

        public override void OnInstall() {

            ExtensionManagerAccess.Manager.Load(
                new ActionProvider(GROUP)
                );
        }

        private void reserveModelProperties(Type type) {
            // Only public static fields are read, and each value is cast to string and reserved as
            // a property name. A field holding a non-string value throws InvalidCastException. For
            // static fields, the type passed to GetValue is ignored as the instance.
            FieldInfo[] fia = type.GetFields(BindingFlags.Static | BindingFlags.Public);
            foreach (FieldInfo fi in fia) {
                string name = (string)fi.GetValue(type);
                PropertyUtils.addReservedProperty(name);
            }
        }
    }
}
