using System;
using System.Text;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;


namespace Elrevia.Together.UMLDiagrams1x.DiagramComponent.ModelPerformers
{
	/// <summary>
	/// Performer for properties of component class that are displayed in
	/// the external label above a component element.
	/// </summary>
	public class ComponentExternalLabelPropertyPerformer: ExternalLabelPropertyPerformer
	{
		#region Methods

		/// <summary>
		/// Checks if the specified component has sense of any external label.
		/// </summary>
		/// <param name="element">Element to check on.</param>
		/// <returns>
		/// <c>True</c> if the specified element should contain any external
		/// labels.
		/// </returns>
		protected override bool hasExternalLabel(Element element)
		{
			// Only components that have "interface" among their @stereotype values show an
			// external label.
			Entity entity = ModelSearchHelper.GetEntity(element);
			PropertyEnumeration it = entity.properties("@stereotype");
			while (it.hasMoreElements())
			{
				if ("interface" == it.next().getValue())
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Gets the value of specified property from specified Component element.
		/// </summary>
		/// <param name="element">Element to get value from.</param>
		/// <param name="propName">Name of property.</param>
		/// <returns>Requested property value.</returns>
		protected override string InternalGetValue( Element element , string propName )
		{
			Entity entity = ModelSearchHelper.GetEntity(element);
			StringBuilder result = new StringBuilder();

			// The label is "name", or "name:type" when $type has characters other than whitespace.
			string nameValue = entity.getPropertyValue("$name");
			string typeValue = entity.getPropertyValue("$type");

			result.Append(nameValue);
			

			if (null != typeValue && typeValue.Trim().Length > 0)
			{
				result.Append(":" + typeValue);
			}

			return result.ToString();
		}

		/// <summary>
		/// Checks if the specified component element may have the specified value of an 
		/// external label.
		/// </summary>
		/// <param name="element">Component element to check on.</param>
		/// <param name="propName">Property name to check on.</param>
		/// <param name="propValue">Value to check on.</param>
		/// <returns><c>True</c> if the value could be set.</returns>
		protected override bool InternalCanSetValue( Element element , string propName, string propValue , Element template )
		{
			Entity entity = ModelSearchHelper.GetEntity(element); 

			// The text splits on ':'. The first part may carry a stereotype and the second is the
			// type; any further parts are ignored.
			string[] nameAndType = propValue.Split(':');

			if (nameAndType.Length > 0)
			{
				//we have name and maybe stereotype
				string firstPart = nameAndType[0];

				// The stereotype is checked first, because a rejected stereotype fails the whole
				// value before the name is looked at.
				if (InplaceUtils.stereotypeIsPresent(firstPart))
				{
					//we have stereotype
					string[] nameAndStereotype = InplaceUtils.getNameAndStereotype(firstPart);

					if (!entity.canSetPropertyValue("@stereotype", nameAndStereotype[0]))
					{
						return false;
					}

					//take the name from stereotype string
					firstPart = nameAndStereotype[1];
				}

				if (!entity.canSetPropertyValue("$name", firstPart.Trim()))
				{
					return false;
				}
			}

			// The type is checked trimmed, the same way InternalSetValue stores it.
			if (nameAndType.Length > 1 && (!entity.canSetPropertyValue("$type", nameAndType[1].Trim())))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Sets the specified value for the specified property of the specified component
		/// element.
		/// </summary>
		/// <param name="element">Component element to set value for.</param>
		/// <param name="propName">Property name to set.</param> 
		/// <param name="propValue">Value to set.</param>
		/// <returns>Requested property.</returns>
		protected override Property InternalSetValue( Element element , string propName , string propValue , Element template )
		{
			Entity entity = ModelSearchHelper.GetEntity(element); 

			// This follows the order of InternalCanSetValue: stereotype, then trimmed name, then
			// trimmed type.
			string[] nameAndType = propValue.Split(':');

			if (nameAndType.Length > 0)
			{
				//we have name and maybe stereotype
				string firstPart = nameAndType[0];

				if (InplaceUtils.stereotypeIsPresent(firstPart))
				{
					//we have stereotype
					string[] nameAndStereotype = InplaceUtils.getNameAndStereotype(firstPart);
					entity.setPropertyValue("@stereotype", nameAndStereotype[0]);

					//take the name from stereotype string
					firstPart = nameAndStereotype[1];
				}

				entity.setPropertyValue("$name", firstPart.Trim());
			}

			if (nameAndType.Length > 1)
			{
				entity.setPropertyValue("$type", nameAndType[1].Trim());
			}

			// The name property is returned even when a stereotype or type was also changed.
			return entity.getProperty("$name");
		}

		#endregion
	}
}
