/*
 * Decides whether a model element is nested inside another element, based on the metaclass of its
 * parent reference. TopDesignElementPropertyFactory uses this to hide properties.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.UMLDiagrams1x.Common.Properties.Factories
{
	public class OIPropertyUtils
	{
		public static bool IsInnerClassifier(Element element)
		{
			// Reference collections are never treated as inner.
			if (element is ReferenceCollection)
			{
				return false;
			}
			bool result = false;
			Entity entity = ModelSearchHelper.GetEntity(element);
			if (element is Reference)
			{
				Reference reference = ((Reference)element).getParentReference();
				if (reference is ReferenceCollection)
				{
					result = false;
				}
				else if (entity.getPropertyValue("$isSourceCode") == bool.TrueString)
				{
					result = true;
				}
				else
				{
					// A Package parent counts as inner. A class-like parent counts unless its
					// collection is a CompositeStructureDiagram20 or the element is a Port20. Any
					// other metaclass leaves the result false.
					switch (reference.getMetaInfo().TheMetaclass)
					{
					case "Package":
						result = true;
						break;
					case "Class":
					case "Interface":
					case "Class20":
					case "Interface20":
					case "AssociationClass":
					case "AssociationClassLinkAspect":
						result = ((Element)reference.getReferenceCollection()).getUniqueName().getMetaclass() != "CompositeStructureDiagram20"
							&& element.getMetaInfo().TheMetaclass != "Port20";
						break;
					}
				}
			}
			return result;
		}
	}
}
