using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace Elrevia.Together.InternalAPI.UI.Properties
{
	/// <summary>
	/// This class supplies the properties of an ElementWrapper to a .Net property grid
	/// </summary>
	internal class ElementTypeConverter : StringConverter	{
		
		/// <summary>
		/// Type converter must implement this method to get Property collection
		/// </summary>
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext ctx, Object obj, Attribute[] attrs)	{
            // Falls back to an empty collection when obj is not an ElementWrapper or has no
            // inspectable object or properties, so the grid never receives null.
            PropertyDescriptor[] props = null;
            ElementWrapper vo = obj as ElementWrapper;
           
            if (vo != null) {
            	Elrevia.Together.OpenAPI3.Inspector.IInspectableObject insObject = vo.InspectableObject;
            	Elrevia.Together.OpenAPI3.Inspector.IProperty[] modProps = 
            		(insObject != null) ? insObject.GetProperties() : null;
            	
            	if (modProps != null) {
					props = new PropertyDescriptor[modProps.Length];
					for (int i=0; i<modProps.Length; i++) {
						// Descriptors keep the order of the inspector's properties.
						props[i] = new ElementPropertyDescriptor(vo.ModelElement,modProps[i]);
					}
            	}
            }
            
			if(props == null) {	
				props = new PropertyDescriptor[0];
			}					
						
			return new PropertyDescriptorCollection(props);
		}

        /// <summary>
		/// Creates the property descriptor for a property of this element
		/// </summary>
		public static PropertyDescriptor CreateElementDescriptor(Elrevia.Together.OpenAPI3.Model.Elements.Element element, 
			Elrevia.Together.OpenAPI3.Inspector.IProperty property) {
			return new ElementPropertyDescriptor(element, property);
		}

		/// <summary>
		/// This class describes an inspector property of a model element
		/// for the .Net property grid
		/// </summary>
        protected class ElementPropertyDescriptor : SimplePropertyDescriptor	{
			private	Elrevia.Together.OpenAPI3.Model.Elements.Element	 m_ModelElement;
			private	Elrevia.Together.OpenAPI3.Inspector.IProperty  m_Property;
			private TypeConverter m_Converter;
			private UITypeEditor m_Editor;
			
            /// <summary>
			/// Constructor
			/// </summary>
            public ElementPropertyDescriptor(Elrevia.Together.OpenAPI3.Model.Elements.Element element, 
			                                 Elrevia.Together.OpenAPI3.Inspector.IProperty property) 
				: base(element.GetType(), property.DisplayName, typeof(string))	{
					// The base call registers the element's runtime type as component type and
					// string as property type, so element and property must be non-null.
					m_ModelElement = element;
					m_Property = property;
                }

			/// <summary>
			/// Gets the category from the IPropertyDescripor obj
			/// </summary>
			public override string Category {
			    get { 
			    	return m_Property.Category.DisplayName; 
			    }
			}

			/// <summary>
			/// Gets the description from the IPropertyDescripor obj
			/// </summary>
			public override string Description {
			    get { 
			    	return m_Property.Description; 
			    }
			}

			/// <summary>
			/// Gets whether the read-only flag is set
			/// </summary>
			public override bool IsReadOnly {
				get {
					// Read-only whenever the ReadOnly bit is set, whatever the other bits.
					return ((m_Property.Attributes & Elrevia.Together.OpenAPI3.Inspector.PropertyAttributes.ReadOnly) != 0);
				}
			}
			/// <summary>
			/// Gets whether the property is visible
			/// </summary>
			public override bool IsBrowsable {
				get {
					// Hidden from the grid whenever the Invisible bit is set.
					return ((m_Property.Attributes & Elrevia.Together.OpenAPI3.Inspector.PropertyAttributes.Invisible) == 0);
				}
			} 
			/// <summary>
			/// Gets the custom Converter
			/// </summary>
			public override TypeConverter Converter {
				get {
					// Built once per descriptor and reused on later calls.
					if (m_Converter==null) {
						m_Converter=new PropertyTypeConverter(m_Property, m_ModelElement);
					}
					return m_Converter;
				}
			}
			/// <summary>
			/// Gets the editor by type of the editor
			/// </summary>
			public override Object GetEditor(Type editorBaseType) {
			    object editor=null;
			    // Only UITypeEditor requests get an editor; any other base type, or null, gets
			    // null.
			    if(editorBaseType != null && editorBaseType.Equals(typeof(UITypeEditor))) {
			        //check whether the kind of editor is a UITypeEditor (winforms) 
                    if(m_Editor==null) {
                    	//gets the editor in IPropertyDescriptor
						Elrevia.Together.OpenAPI3.Inspector.IExternalPropertyEditor externalPropertyEditor = m_Property.Editor as Elrevia.Together.OpenAPI3.Inspector.IExternalPropertyEditor;
						//Check whether the external (winforms) editor is not null and the editor type is External
						if (externalPropertyEditor!=null && m_Property.Editor.EditorType == Elrevia.Together.OpenAPI3.Inspector.PropertyEditorType.External) {
							m_Editor = new Elrevia.Together.OpenAPI3.Inspector.Utils.UITypeEditorAdapter(externalPropertyEditor);
						}  
                    } 
					// Stays null when the property has no External editor, so the lookup repeats
					// on every call.
					editor=m_Editor;
				}				
				return editor; 
			}
			/// <summary>
			/// Gets the value from the underlying Property of the Wrapper
			/// </summary>
			public override Object GetValue(Object component) { 
				// component is ignored; the value always comes from the bound property.
				return m_Property.Value;
			}
		 	/// <summary>
		 	/// Sets the value of the underlying Property of the Wrapper
		 	/// </summary>
			public override void SetValue(Object component, Object value) {
			 	try {
				 	// Non-null values are stored as their ToString text; exceptions from the
				 	// setter are discarded.
				 	if (value != null) {
				 		m_Property.Value = value.ToString();
				 	}
				 	else {
				 		m_Property.Value = null;
				 	}
			 	}
				catch (Exception) {
				}
			}
		}
	}
}
