/*
 * Serves the properties of an association-class connector link from the element at the link's
 * source end. An element that is not an Entity yields null, so the delegating base reports
 * nothing.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Properties
{
using Link = Elrevia.Together.OpenAPI3.Model.Elements.Link;
    internal class AsociationClassConnectorLinkPropertyPerformer : DelegatePropertyPerformer
	{
		public AsociationClassConnectorLinkPropertyPerformer ()
		{
		}
		protected override Element GetPropertySource (Element element)
		{
			Element result = null;
			Entity entity = element as Entity;
			if (entity != null)
				result = ((Link)entity).Source;

			return result;
		}
	}
}
