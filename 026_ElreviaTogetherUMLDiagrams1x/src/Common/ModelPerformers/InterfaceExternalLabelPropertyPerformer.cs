/*
 * Reads, validates and writes the external label of an interface that has a circle view. Reading
 * and validation go through the name inplace helpers on the reference. Writing goes to the owning
 * entity.
 */
using System;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;

namespace Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers
{
	public class InterfaceExternalLabelPropertyPerformer : ExternalLabelPropertyPerformer
	{
		protected override String InternalGetValue(Element element, String propName)
		{
		    var inplaceElement = element as Reference;
		    return InplaceUtils.getNameInplaceString(inplaceElement);
		}

		protected override bool InternalCanSetValue(Element element, String propName, String propValue, Element template)
		{
		    var inplaceElement = element as Reference;
		    return InplaceUtils.canSetNameInplaceString(inplaceElement, propValue);
		}

		protected override Property InternalSetValue(Element element, String propName, String propValue, Element template)
		{
		    Entity parentEntity = ModelSearchHelper.GetEntity(element);
			// A label carrying a stereotype is split: element 0 becomes the entity's @stereotype
			// and element 1 becomes the name to set.
			if (InplaceUtils.stereotypeIsPresent(propValue))
			{
				string[] split = InplaceUtils.getNameAndStereotype(propValue);
				propValue = split[1];
				parentEntity.setPropertyValue("@stereotype", split[0]);
            }
		    Elrevia.Together.InternalAPI.Util.InplaceUtils.SetNameOrAlias(parentEntity as Entity, propValue, null);
			Property alias = parentEntity.getProperty("Alias");
		    // Returns the Alias property when the entity has one, otherwise the $name property.
		    return alias ?? parentEntity.getProperty("$name");
		}

		// hasExternalLabel: true if the given element has an external (circle view) label
		protected override bool hasExternalLabel(Element element)
		{
			bool result = false;
			Reference interfaceRef = element as Reference;
			if (interfaceRef != null)
			{
				// A property reference is replaced by its parent reference, so the $circleView
				// check is made there.
				if (interfaceRef.IsPropertyReference)
				{
					interfaceRef = interfaceRef.getParentReference();
				}
				result = interfaceRef.hasProperty("$circleView");
			}
			return result;
		}
	}
}
