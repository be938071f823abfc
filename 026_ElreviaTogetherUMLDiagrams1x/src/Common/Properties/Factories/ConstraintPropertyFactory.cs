/*
 * Turns each constraint referenced by an element into its own editable body property in the
 * constraints category. CreateProperties reads every @mod__constraintReferencedElement value,
 * resolves it through ModelAccess and clears references that no longer resolve. Each resolved
 * constraint is wrapped in a ConstraintProperty whose descriptor carries a numbered display name,
 * while the single-property CreateProperty returns null.
 */
using System;
using System.Collections;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using static Elrevia.Together.OpenAPI3.Inspector.PropertyManagerAccess;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Resources;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;
using Elrevia.Together.UMLDiagrams1x.Common.Utils;

namespace Elrevia.Together.UMLDiagrams1x.Common.Properties.Factories
{
	/// <summary>
	/// The ConstraintPropertyFactory.
	/// </summary>
	internal class ConstraintPropertyFactory : IMultiPropertyFactory
	{
		public ConstraintPropertyFactory ()
		{
		}

		public string Id
		{
			get
			{			
				return "$property.common.constraints";
			}
		}
    
		public IProperty CreateProperty(Element element)
		{
			return null;
		}

		public IProperty[] CreateProperties(Element element)
		{
			ArrayList retVal=new ArrayList();
			Entity entity=ModelSearchHelper.GetEntity(element);
			string format=ResManager.CallerResourceProvider().GetString("constraint_property_name_format");
			// Numbers only resolved references, starting at 1. With three references where the
			// second no longer resolves, the two properties get 1 and 2.
			int i=1;
			PropertyEnumeration props=((PropertyMap)entity).properties("@mod__constraintReferencedElement");
			while (props!=null && props.hasMoreElements())
			{
				Property prop=props.next();
				string constrValue=prop.getValue();
				// Null or blank values are skipped without being cleared or numbered.
				if (constrValue!=null && constrValue.Trim().Length!=0)
				{
					Entity referencedEntity=ModelAccess.getInstance().findElement(prop.getValue()) as Entity;
					if (referencedEntity==null)
					{
						try
						{
							// A reference that no longer resolves is cleared in the model; if that
							// is vetoed, it stays in place and is simply not shown.
							prop.setValue(null);
						}
						catch (VetoException)
						{
						}
					}
					else
					{
						// The resource format receives the constraint's $name as argument 0 and
						// the running number as argument 1.
						string name=string.Format(
							format,
							((PropertyMap)referencedEntity).getPropertyValue("$name"), 
							i++);
						// The property edits $body on the referenced constraint, not on the
						// element whose references were read.
						retVal.Add(new ConstraintProperty("$body", name, referencedEntity));
					}
				}
			}
			return (IProperty[])retVal.ToArray(typeof(IProperty));
		}
	

		/// <summary>
		/// The ConstraintPropertyFactory.ConstraintProperty helper class.
		/// </summary>
		private class ConstraintProperty : InspectorProperty
		{
			/// <summary>
			/// Only the display name varies. The editor is the textarea, attributes are the
			/// default, and there is no description, value list or default value.
			/// </summary>
			private class ConstraintDescriptor : IPropertyDescriptor
			{
				private string myDisplayName;

				public ConstraintDescriptor (string displayName)
				{
					myDisplayName = displayName;
				}

				public string DisplayName
				{
					get
					{
						return myDisplayName;
					}
				}
        
				public string[] GetValues()
				{
					return null;
				}
        
				public IPropertyEditor Editor
				{
					get 
					{
						return PropertyManager.GetEditor("$editor.textarea");
					}
				}
        
				public string Description
				{
					get 
					{
						return null;
					}
				}
        
				public PropertyAttributes Attributes
				{
					get 
					{
						return PropertyAttributes.DEFAULT;
					}
				}
        
				public string DefaultValue
				{
					get 
					{
						return null;
					}
				}
        
				public IPropertyCategory Category
				{
					get
					{
						return PropertyManager.GetCategory("$property.category.constraints");
					}
				}
			}

			private IProperty[] myChildProperties;

			public ConstraintProperty (
				string propName,
				string displayName,
				Element element):
					base(new ConstraintDescriptor (displayName),
						element, propName)
			{
			}
		}
	}
}
