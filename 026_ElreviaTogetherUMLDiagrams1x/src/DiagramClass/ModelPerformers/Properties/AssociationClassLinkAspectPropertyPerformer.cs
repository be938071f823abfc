/*
 * Serves an association-class link's properties from the class that
 * ClassUtils.CollectAssociationClass finds for the link entity.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Properties
{
    internal class AssociationClassLinkAspectPropertyPerformer : DelegatePropertyPerformer
	{
		public AssociationClassLinkAspectPropertyPerformer ()
		{
		}

		protected override Element GetPropertySource (Element element)
		{
			return ClassUtils.CollectAssociationClass(element as Entity).Class;
		}
	}
}
