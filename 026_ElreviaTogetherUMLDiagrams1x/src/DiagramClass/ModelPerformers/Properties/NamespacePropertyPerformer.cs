/*
 * Derives an element's qualified namespace by climbing its parent entities to the nearest Package
 * or Project and returning that ancestor's "$qualified_name"; non-entities and elements without
 * such an ancestor get an empty string.
 */
using System;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Properties {
	public class NamespacePropertyPerformer : PropertyPerformer {
		public NamespacePropertyPerformer() : base("$qualified_name") {
		}

		protected override string GetValue(Element element, string propName) {
			String val = "";
			if (element is Entity) {
				Entity parent = ((Entity)element).getParent();
				while (parent != null) {
					String ch = parent.getUniqueName().getMetaclass();
					if ("Package".Equals(ch) || "Project".Equals(ch)) {
						break;
					}
					parent = parent.getParent();
				}
				if (parent != null) {
					val = parent.getPropertyValue("$qualified_name");
				}
			}
			return val;
		}
	}
}
