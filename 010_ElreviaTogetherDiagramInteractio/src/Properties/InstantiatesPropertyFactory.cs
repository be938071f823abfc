/*
 * Defines the Instantiates property shown for objects in the general category. The factory wraps
 * the entity found from the selected element in an InstantiatesProperty. That property gives the
 * inspector an InstantiatesChooserEditor built on demand.
 */
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.DiagramClass.Properties;
using Elrevia.Together.DiagramInteraction.Util;

namespace Elrevia.Together.DiagramInteraction.Properties
{
    class InstantiatesPropertyFactory : PropertyFactory
    {
        public InstantiatesPropertyFactory() :
            base("$property.object.instantiates", "$Instantiates", null, "$property.category.general", "Property.Object.Instantiates.DisplayName", "Property.Object.Instantiates.Description", ResourcesAccess.ResManager.CallerResourceProvider())
        {
        }

        public override IProperty CreateProperty(Element element)
        {
            // ModelSearchHelper.GetEntity resolves the element to its entity before it is wrapped.
            return new InstantiatesProperty(this, ModelSearchHelper.GetEntity(element), base.PropertyName);
        }
        

        private class InstantiatesProperty: InspectorProperty
	    {
		    private IPropertyEditor myEditor;
		
            public InstantiatesProperty(IPropertyDescriptor descriptor, Element element, string propertyName) : base(descriptor, element, propertyName)
		    {
			    
		    }


            /// <summary>
            /// The editor is created on first access and the same instance is returned afterwards
            /// for this property.
            /// </summary>
            public override IPropertyEditor Editor
            {
                get
                {
                    if (myEditor == null)
                    {
                        myEditor = new InstantiatesChooserEditor(base.ModelElement);
                    }
			        return myEditor;
                }    
            }
        }
    }
}
