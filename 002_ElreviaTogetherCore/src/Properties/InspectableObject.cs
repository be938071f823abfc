/*
 * Wraps a model element for the property inspector. The constructor resolves the element's entity
 * once, and the name and type text are read from that entity on each access. The property array is
 * held exactly as the caller passed it.
 */
namespace Elrevia.Together.Core.Properties
{
    using System;
    using Elrevia.Together.OpenAPI3.Model.Elements;
    using Elrevia.Together.OpenAPI3.Model.Utils;
    using Elrevia.Together.OpenAPI3.Inspector;
    using Elrevia.Together.OpenAPI3.Resources;

    /// <summary>
    /// Summary description for Inspectable object.
    /// </summary>
    internal class InspectableObject : IInspectableObject
    {
        private Entity myEntity;
        private IProperty[] myProperties;

        public InspectableObject(Element element, IProperty[] properties)
        {
            myEntity = ModelSearchHelper.GetEntity(element);
            myProperties = properties;
        }

        public string Name
        {
            get
            {
                return myEntity.getPropertyValue("$name");
            }
        }

        public string Type
        {
            get
            {
                // The "MetaclassName" resource string is formatted with the entity's registration
                // class, so the displayed type depends on that resource's text.
                return ResourcesAccess.ResManager.GetStringResource("MetaclassName", new object[] { myEntity.getMetaInfo().TheRegistrationClass });
            }
        }

        public IProperty[] GetProperties()
        {
            return myProperties;
        }
    }
}
