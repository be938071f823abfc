/*
 * Shows a parameter's type as "$shortType". It gives the referenced type's simple name when that
 * type shares "$Namespace" with the parameter's grandparent, and its qualified name otherwise.
 */
using System;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Properties {
	public class ParameterShortTypePropertyPerformer : ReferencedPropertyPerformer {
		public ParameterShortTypePropertyPerformer() : base("$shortType", "@mod__type", null, "@mod__typeReferencedElement", "TypeLink") {
		}

		/// <summary>
		/// Records the referenced type's ID against both the parameter's parent and the parameter,
		/// so each call makes two DependencyCache entries.
		/// </summary>
		protected override void CacheDependencies(Entity entity, Entity referencedEntity) {
			DependencyCache.Instance.Put(referencedEntity.getUniqueName().getID(), entity.getParent().getUniqueName().getID());
			DependencyCache.Instance.Put(referencedEntity.getUniqueName().getID(), entity.getUniqueName().getID());
		}

		protected override String GetElementName(Entity entity, Entity referencedType) {
			String returnName = null;
			String operationNamespace = entity.getParent().getParent().getPropertyValue("$Namespace");
			String referencedTypeNamespace = referencedType.getPropertyValue("$Namespace");
			String referencedTypeQName = referencedType.getPropertyValue("$qualified_name");
			// Example: if both namespaces are "app.model", the result is the type's "$name"; if
			// they differ, it is the type's "$qualified_name".
			if (operationNamespace == referencedTypeNamespace) {
				returnName = referencedType.getPropertyValue("$name");
			} else {
				returnName = referencedTypeQName;
			}
			return returnName;
		}
	}
}
