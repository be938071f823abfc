/*
 * A class property whose visibility depends on whether the inspected link points to a type with
 * generic parameters.
 */
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.DiagramClass.Properties
{
    /// <summary>
    /// A property that is hidden for links whose destination
    /// is missing or has no generic parameters.
    /// </summary>
    public class GenericProperty : ClassProperty
    {
        public GenericProperty(IPropertyDescriptor descriptor, Element element, string propertyName) : base(descriptor, element, propertyName)
        {
        }

        protected override bool IsHidden()
        {
            bool result = false;
            // A Reference is replaced by the entity it refers to before the meta category is
            // checked.
            Entity entity = ModelElement is Entity ? (Entity) ModelElement : ((Reference) ModelElement).getEntity();
            if (((Element)entity).getMetaInfo().TheMetaCategory == "Category_Link")
            {
                Element destination = ((Link)entity).Destination;
                // Hidden when the link has no destination or the destination's
                // "$generic_parameters" enumeration yields nothing. Non-link elements are never
                // hidden here, since base.IsHidden is not consulted.
                if (destination == null || !((Enumeration)((PropertyMap)destination).properties("$generic_parameters")).hasMoreElements())
                {
                    result = true;
                }
            }

            return result;
        }
    }
}
