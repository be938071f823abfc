/*
 * Binds "@throws" to "RaisedExceptionLink" links through CombinedPropertyPerformer, passing
 * "@throws" again as the third name and true as the flag.
 */
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Properties {
	public class ThrowsPropertyPerformer : CombinedPropertyPerformer {
		public ThrowsPropertyPerformer() : base("RaisedExceptionLink", "@throws", "@throws", true) {
		}
	}
}
