/*
 * Binds "@redefines" to "RedefinesLink20" links through CombinedPropertyPerformer, with a null
 * third name and a false flag.
 */
using Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Properties {

    public class RedefinesPropertyPerformer: CombinedPropertyPerformer {

        public RedefinesPropertyPerformer(): base("RedefinesLink20", "@redefines", null, false) {
		}

	}

}
