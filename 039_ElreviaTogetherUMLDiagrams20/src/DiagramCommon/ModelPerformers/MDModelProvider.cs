/*
 * Registers model metadata for the 2.0 link types, then adds the 2.0 type, classifier and
 * unique-element lists to the shared Types registry.
 */
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.UMLDiagrams1x.Common.Utils;
using Elrevia.Together.UMLDiagrams20.DiagramCommon.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramCommon.ModelPerformers
{
    class MDModelProvider : ModelExtensionProvider
    {
        public MDModelProvider(string group) : base(group)
        {
            registerMetaInfos();
            registerTypes();
        }

        private void registerMetaInfos()
        {
            addMetaData(new GeneralizationLink20Data());
            addMetaData(new AssociationLink20Data());
            addMetaData(new DependencyLink20Data());
            addMetaData(new RealizationLink20Data());

            // Each dependency end gets its own record allowing Dependency20 to every end, itself
            // included. With three ends, for example, three records of three destinations each are
            // added.
            foreach (var regClass in Types20.DEPENDENCY_ENDS)
            {
                addMetaData(new LinkAdditionalMetaData(regClass, "Dependency20",
                    Types20.DEPENDENCY_ENDS));
            }
        }

        private void registerTypes()
        {
            Types.AddTypes(Types20.TYPES);
            Types.AddClassifiers(Types20.CLASSIFIERS);
            Types.AddUniqueElements(Types20.UNIQUE_REGCLASSES);
        }
    }
}
