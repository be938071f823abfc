/*
 * Adds nothing to ClassQNamePropertyPerformer, so operations get exactly the class qualified-name
 * behavior.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.Utils;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Properties {
	class OperationQNamePropertyPerformer : ClassQNamePropertyPerformer {

	}
}
