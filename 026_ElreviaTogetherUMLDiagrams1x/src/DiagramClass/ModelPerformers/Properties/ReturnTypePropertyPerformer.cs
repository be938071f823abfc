/*
 * Handles "$ReturnTypeName" through ReferencedTypePropertyPerformer. On top of the base check, it
 * refuses return types that contain "=" or ",".
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Properties {
	class ReturnTypePropertyPerformer : ReferencedTypePropertyPerformer {
		public ReturnTypePropertyPerformer() : base("$ReturnTypeName", "@mod__returnType", "$ReturnTypeRefElement", "@mod__returnTypeReferencedElement", "TypeLink") {
		}

		protected override bool CanSetValue(Element element, String propName, String propValue, Element template) {
			bool canSet = false;
			if (base.CanSetValue(element, propName, propValue, template)) {
				// Example: "int=0" and "Map<K,V>" are refused, while null, blank or "int" pass
				// when the base allows them.
				if (propValue != null && propValue.Trim().Length > 0 && propValue.IndexOfAny("=,".ToCharArray()) > -1) {
					canSet = false;
				} else {
					canSet = true;
				}
			}
			return canSet;
		}
	}
}
