/*
 * After a set, drops the cached properties of the entity ModelSearchHelper finds for the changed
 * element, ignoring the property name and both values.
 */
using System;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.Utils;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Properties {
	public class PostSetOperationStereotypePropertyPerformer : BasicPostPropertyPerformer {
		protected override void PostSetValue(Element element, String propName, String newValue, String oldValue) {
			// That entity must implement PropertyCache, or the cast below throws
			// InvalidCastException.
			Entity entity = ModelSearchHelper.GetEntity(element);
			((PropertyCache)entity).ClearPropertyCache(null, true);
		}
	}
}
