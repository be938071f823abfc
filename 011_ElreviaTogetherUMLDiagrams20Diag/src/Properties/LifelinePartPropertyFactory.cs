/*
 * Exposes the name of a lifeline's connectable element under "connectableElementName", with no
 * editor key in the base call. CreateProperty wraps the entity found for the selected element. The
 * nested property locks editing whenever InteractionModelHelper.RepresentsWasSet holds for that
 * entity, so the name is editable only while that check is false.
 */
using System;

using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Properties {
	
	/// <summary>
	/// Factory class for the property containing the connectable element of a lifeline.
	/// </summary>
	internal class LifelinePartPropertyFactory : PropertyFactory {
		
		public LifelinePartPropertyFactory(String displayName, String description, IResProvider resProvider)
			: base("$property.interaction20.lifeline.connectableElementName", "connectableElementName", null, "$property.category.general", displayName, description, resProvider) {
		}
		
		public override IProperty CreateProperty(Element element) {
			return new LifelinePartProperty(this, ModelSearchHelper.GetEntity(element), PropertyName);
		}
		
		
		internal class LifelinePartProperty : InspectorProperty {
			
			public LifelinePartProperty(IPropertyDescriptor descriptor, Element element, String propertyName)
				: base(descriptor, element, propertyName) {
			}
			
			protected override bool IsReadOnly() {
				// base.IsReadOnly() is not consulted here. When the helper returns false, the
				// property is editable whatever the base rule would say.
				return InteractionModelHelper.RepresentsWasSet(ModelSearchHelper.GetEntity(ModelElement));
			}
		}
	}
}
