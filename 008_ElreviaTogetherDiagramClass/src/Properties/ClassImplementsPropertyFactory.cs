/*
 * Defines the class "$ImplementsText" property in the general category and gives each created
 * property a ClassImplementsEditor for its entity. The display name and description are resource
 * keys resolved through the caller's resource provider.
 */
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.DiagramClass.Properties
{
    public class ClassImplementsPropertyFactory : PropertyFactory
    {
        /// <summary>
        /// No editor id is registered; the editor comes from the Editor override.
        /// </summary>
        public ClassImplementsPropertyFactory() : base("$property.class_implements", "$ImplementsText", null, "$property.category.general", "Property.Class.Implements.DisplayName", "Property.Class.Implements.Description", ResourcesAccess.ResManager.CallerResourceProvider())
        {
        }

        public override IProperty CreateProperty(Element element)
        {
            return new ClassImplementsProperty(this, ModelSearchHelper.GetEntity(element), PropertyName);
        }

        private class ClassImplementsProperty : ClassProperty
        {
            private IPropertyEditor myEditor;

            public ClassImplementsProperty(IPropertyDescriptor descriptor, Element element, string propertyName) : base(descriptor, element, propertyName)
            {
            }

            public override IPropertyEditor Editor
            {
                get
                {
                    // Created once on first access, then reused for this property instance.
                    if (myEditor == null)
                    {
                        myEditor = new ClassImplementsEditor(ModelElement);
                    }

                    return myEditor;
                }
            }
        }
    }
}
