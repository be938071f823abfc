/*
 * Supplies an inspector property for the "@Creation" value of a message link, shown with the
 * boolean editor in the general category. CreateProperty wraps the entity that ModelSearchHelper
 * finds for the element, and the nested property turns read-only when the model refuses the value
 * true.
 */
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;
using System.Windows.Forms;

namespace Elrevia.Together.DiagramInteraction.Properties {
    class CreationPropertyFactory : PropertyFactory {
        public CreationPropertyFactory()
            : base("$property.messagelink.creation", "@Creation", "$editor.boolean",
                   "$property.category.general",
                   "Property.MessageLink.Creation.DisplayName",
                   "Property.MessageLink.Creation.Description",
                   ResManager.CallerResourceProvider()) {
        }

        public override Elrevia.Together.OpenAPI3.Inspector.IProperty CreateProperty(Element element) {
            return new CreationProperty(this, ModelSearchHelper.GetEntity(element), this.PropertyName);
        }

        private class CreationProperty : InspectorProperty {
            public CreationProperty(Elrevia.Together.OpenAPI3.Inspector.IPropertyDescriptor descriptor,
                                    Elrevia.Together.OpenAPI3.Model.Elements.Element element, string propertyName)
                : base(descriptor, element, propertyName) {
            }

            /// <summary>
            /// The property is read-only only when the model answers that "True" cannot be set; a
            /// VetoException leaves ret false, so a vetoed check yields an editable property.
            /// </summary>
            protected override bool IsReadOnly() {
                bool ret = false;
                try {
                    ret = !((PropertyMap) ModelElement).canSetPropertyValue(PropertyName, System.Boolean.TrueString);
                } catch (VetoException) {
                }
                return ret;
            }
        }
    }
}
