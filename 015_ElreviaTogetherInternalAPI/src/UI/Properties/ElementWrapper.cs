/*
 * Exposes a model element to a property grid through ICustomTypeDescriptor. Its property list
 * comes from ElementTypeConverter, which turns each inspector property of the wrapped inspectable
 * object into a descriptor bound to the model element. Attributes and events are always empty, and
 * the wrapper offers no editor of its own.
 */
using System;
using System.ComponentModel;

namespace Elrevia.Together.InternalAPI.UI.Properties
{
/// <summary>
/// TypeDescriptor.GetConverter(this) reaches ElementTypeConverter through this attribute.
/// </summary>
[TypeConverter(typeof(ElementTypeConverter))]
    internal class ElementWrapper : ICustomTypeDescriptor
    {
        private static readonly AttributeCollection ATTRIBUTES = new AttributeCollection(new Attribute[0]);
        private static readonly EventDescriptorCollection EVENTS = new EventDescriptorCollection(new EventDescriptor[0]);

		private Elrevia.Together.OpenAPI3.Model.Elements.Element modelElement;
        private Elrevia.Together.OpenAPI3.Inspector.IInspectableObject myInspectableObject;

        public ElementWrapper(Elrevia.Together.OpenAPI3.Model.Elements.Element element, 
			Elrevia.Together.OpenAPI3.Inspector.IInspectableObject inspectabaleObject) {
            this.modelElement = element;
            this.myInspectableObject = inspectabaleObject;
        }

        /// <summary>
        /// Returning null makes TypeDescriptor fall back to the attribute's converter.
        /// </summary>
        public TypeConverter GetConverter() {
            return null;
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes) {
            return EVENTS;
        }

        EventDescriptorCollection ICustomTypeDescriptor.GetEvents()	{
            return EVENTS;
        }

        public string GetComponentName() {
            return "";
        }

        public object GetPropertyOwner(PropertyDescriptor pd) {
            return this;
        }

        public AttributeCollection GetAttributes() {
            return ATTRIBUTES;
        }

        /// <summary>
        /// The attribute filter is ignored. The converter returns an empty collection when the
        /// inspectable object or its property list is null.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes) {
        	TypeConverter conv = TypeDescriptor.GetConverter(this);
			return conv.GetProperties(this);
        }
        
        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties() {
			TypeConverter conv = TypeDescriptor.GetConverter(this);
			return conv.GetProperties(this);
        }

        public object GetEditor(Type editorBaseType) {
            return null;
        }

        /// <summary>
        /// This returns the first descriptor in the list, or null when the list is empty. Each call
        /// builds new descriptors.
        /// </summary>
        public PropertyDescriptor GetDefaultProperty() {
            PropertyDescriptor defaultProperty = null;
			TypeConverter converter = TypeDescriptor.GetConverter(this);
			PropertyDescriptorCollection properties = converter.GetProperties(this);
			
			if (properties!=null) {
				foreach (object item in properties) {
					if ((defaultProperty=item as PropertyDescriptor)!=null) {
						break;					
					}
				}
			}
            return defaultProperty;
        }

        public EventDescriptor GetDefaultEvent() {
            return null;
        }

        public string GetClassName() {
            return GetType().FullName;
        }
        /// <summary>
        /// Property get the underlying model element
        /// </summary>
        public Elrevia.Together.OpenAPI3.Model.Elements.Element ModelElement {
        	get {
        		return this.modelElement;
        	}
        }
        
        /// <summary>
        /// Property gets the IProperty inspector objects
        /// </summary>
		public Elrevia.Together.OpenAPI3.Inspector.IInspectableObject InspectableObject {
			// When this is null, the property grid shows no properties.
			get {
				return myInspectableObject;
			}		
		}
    }
}
