using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.ModelBasics.DesignPerformers.PropertyReference;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.UMLDiagrams20.DiagramCommon.ModelPerformers
{
    /// <summary>
    /// Performers of the UML 2.0 links every 2.0 diagram shares: the labels their satellite
    /// viewmaps show are the link's own properties, exposed as child references.
    /// </summary>
    class ModelProvider : ModelExtensionProvider
    {
        public ModelProvider(string group) : base(group)
        {
            RegisterLabels("Generalization20", "@label", "@stereotype", "@clientRole", "@supplierRole");
            RegisterLabels("Dependency20", "@label", "@stereotype", "@clientRole", "@supplierRole");
            RegisterLabels("Implementation20", "@label", "@stereotype", "@clientRole", "@supplierRole");
            RegisterLabels("rc:connector20", "@label", "@stereotype");
            RegisterLabels("ProvidedInterface20", "@label", "@stereotype");
            RegisterLabels("RequiredInterface20", "@label", "@stereotype");
            RegisterLabels("KernelAssociation20", "@label", "@stereotype", "@associationAsClass");
        }

        /// <summary>Each label is the entity's property (the stereotype through its own performer).</summary>
        private void RegisterLabels(string regClass, params string[] labels)
        {
            foreach (string label in labels)
            {
                addPerformer("ReferenceProperty", label, regClass, label == "@stereotype"
                    ? (object)new EntityStereotypePropertyPerformer() : DelegatingToEntityPropertyPerformer.Instance);
            }
            addPerformer("ChildReferences", regClass, new ChildPropertyReferencesPerformer(labels));
        }
    }
}
