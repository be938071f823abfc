/*
 * Creates GenericProperty instances with no editor id, bound to the entity of each inspected
 * element, so the property shows on links only when the destination has generic parameters.
 */
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.DiagramClass.Properties
{
    public class GenericPropertyFactory : ClassPropertyFactory
    {
        public GenericPropertyFactory(string id, string propertyName, string categoryId, string displayName, string description, IResProvider resProvider) : base(id, propertyName, null, categoryId, displayName, description, resProvider)
        {
        }

        public override IProperty CreateProperty(Element element)
        {
            return new GenericProperty(this, ModelSearchHelper.GetEntity(element), PropertyName);
        }
    }
}
