/*
 * Shows a parameter's "$typeName" as the referenced type's full "$qualified_name", with no
 * namespace shortening, and records two dependency entries for each resolved reference.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Properties {
	public class ParameterTypePropertyPerformer : ReferencedTypePropertyPerformer {
		public ParameterTypePropertyPerformer() : base("$typeName", "@mod__type", "$TypeRefElement", "@mod__typeReferencedElement", "TypeLink") {
		}

		/// <summary>
		/// Keys both entries by the referenced type's ID, with the parameter's parent and the
		/// parameter itself as dependents.
		/// </summary>
		protected override void CacheDependencies(Entity entity, Entity referencedEntity) {
			DependencyCache.Instance.Put(referencedEntity.getUniqueName().getID(), entity.getParent().getUniqueName().getID());
			DependencyCache.Instance.Put(referencedEntity.getUniqueName().getID(), entity.getUniqueName().getID());
		}

		protected override String GetElementName(Entity entity, Entity referencedType) {
			String name = referencedType.getPropertyValue("$qualified_name");
			return name;
		}
	}
}
