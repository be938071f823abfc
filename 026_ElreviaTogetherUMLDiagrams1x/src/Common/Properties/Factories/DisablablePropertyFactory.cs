/*
 * Builds boolean properties that are disabled, or optionally hidden, when the model would refuse
 * to flip their current value. Each property tests the toggled value with canSetPropertyValue, and
 * the factory doubles as its descriptor and supplies the hide flag.
 */
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Resources;


namespace Elrevia.Together.UMLDiagrams1x.Common.Properties.Factories
{
	public class DisablablePropertyFactory : PropertyFactory
	{
		private bool myHideFlag;

		/// <summary>
		/// Passes false, so properties from this constructor are disabled by the toggle test but
		/// never hidden by it.
		/// </summary>
		public DisablablePropertyFactory(
			string id,
			string propertyName,
			string displayName,
			string description,
			IResProvider resProvider):
			this(id, propertyName, displayName,description, resProvider, false)
		{
		}



		public DisablablePropertyFactory(
			string id, 
			string propertyName, 
			string displayName, 
			string description, 
			IResProvider resProvider,
			bool hideIfCannotSet):			
			base(
			id, 
			propertyName,
			"$editor.boolean",
			"$property.category.general",
			displayName, 
			description, 
			resProvider)		
		{
			myHideFlag=hideIfCannotSet;
		}

		private class BooleanDiasblableProperty : InspectorProperty
		{
			private DisablablePropertyFactory myFactory;

			public BooleanDiasblableProperty(
				DisablablePropertyFactory factory,
				IPropertyDescriptor descriptor, 
				Element element, 
				string propertyName) :
				base(descriptor, element, propertyName)
			{
				myFactory=factory;
			}

			override protected bool IsReadOnly()
			{
				bool retVal=false;
					
				// Only the exact string True counts as true. A current value of True tests False,
				// and any other value, null or lowercase true included, tests True.
				string newVal=(GetValue()==bool.TrueString)?bool.FalseString:bool.TrueString;
				try
				{
					// A veto during the check leaves retVal false, so the property stays editable.
					retVal=!((PropertyMap)ModelElement).canSetPropertyValue(PropertyName, newVal);
				}
				catch (VetoException)
				{
				}

				return retVal;
			}

			override protected bool IsHidden()
			{
				bool retVal=false;

				// Without the flag, hiding falls back to the base rule; with it, a veto during the
				// check keeps the property visible.
				if (myFactory.myHideFlag)
				{
					string newVal=(GetValue()==bool.TrueString)?bool.FalseString:bool.TrueString;
					try
					{
						retVal=!((PropertyMap)ModelElement).canSetPropertyValue(PropertyName, newVal);
					}
					catch (VetoException)
					{
					}
				}
				else
				{
					retVal=base.IsHidden();
				}

				return retVal;
			}
		}

		public override IProperty CreateProperty (Element element)
		{
			return new BooleanDiasblableProperty(this, this, ModelSearchHelper.GetEntity(element), PropertyName);
		}
	}
}
