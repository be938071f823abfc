/*
 * Edits the body text of a named constraint that lives as a child of the model element, creating
 * that child on the first non-blank edit. The factory fixes the property to $body, with the
 * textarea editor in the constraints category. It passes its constraint name to each property,
 * which looks the child up through ConditionConstraintUtils.FindConstraint on every read and
 * write.
 */
using System;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.UMLDiagrams1x.Common.Utils;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;
using static Elrevia.Together.OpenAPI3.Inspector.PropertyManagerAccess;

namespace Elrevia.Together.UMLDiagrams1x.Common.Properties.Factories
{
	public class ConditionConstraintPropertyFactory : PropertyFactory
	{
		private string myConstraintName;

		public ConditionConstraintPropertyFactory(
			string id,
			string displayName,
			string description,
			IResProvider resProvider,
			string constraintName):
			base(
				id, 
				"$body", 
				"$editor.textarea",
				"$property.category.constraints",
				displayName, 
				description, 
				resProvider)
		{
			myConstraintName=constraintName;
		}

		protected class ConditionConstraintProperty : InspectorProperty
		{
			private string myConstraintName;

			public ConditionConstraintProperty (
				IPropertyDescriptor descriptor, 
				Element element, 
				string propertyName,
				string constraintName):
			base(descriptor, element, propertyName)
			{
				myConstraintName=constraintName;
			}

			/// <summary>
			/// Yields an empty string when no matching constraint child exists, so a missing
			/// constraint reads as an empty body.
			/// </summary>
			override protected string GetValue()
			{
				string retVal="";
				Entity constraint=ConditionConstraintUtils.FindConstraint(ModelElement as Entity, ConstraintName);
				if (constraint!=null)
				{
					retVal=((PropertyMap)constraint).getPropertyValue(PropertyName);
				}

				return retVal;
			}

			override protected void SetValue(string val)
			{
				// A VetoException from any model call ends the edit silently, and steps that
				// already succeeded, such as creating the child, remain.
				try
				{
					Entity constraint=ConditionConstraintUtils.FindConstraint(ModelElement as Entity, ConstraintName);
					if (constraint==null)
					{
						// A null or blank value creates nothing, so clearing an absent constraint
						// leaves the model untouched; an existing constraint accepts any value,
						// empty included.
						if (val!=null && val.Trim().Length>0)
						{
							constraint=((Container)((Entity)ModelElement)).createChildEntity("Constraint",null);
							if (constraint!=null)
							{
								// With a null name no $name is set, which matches FindConstraint,
								// where a null name accepts the first Constraint child.
								if (ConstraintName!=null)
								{
									((PropertyMap)constraint).setPropertyValue("$name", ConstraintName);
								}
								((PropertyMap)constraint).setPropertyValue(PropertyName, val);
							}
						}
					}
					else
					{
						((PropertyMap)constraint).setPropertyValue(PropertyName, val);
					}
				}
				catch (VetoException)
				{
				}
			}

			protected string ConstraintName
			{
				get
				{
					return myConstraintName;
				}
			}
		}

		override public IProperty CreateProperty(Element element)
		{
			return new ConditionConstraintProperty(
				this,
				ModelSearchHelper.GetEntity(element),
				PropertyName,
				myConstraintName);
		}

		protected string ConstraintName
		{
			get
			{
				return myConstraintName;
			}
		}

	}
}
