/*
 * Supplies the boolean HideFoundMessage setting for executions, registered with the
 * "$editor.boolean" editor key and the "hideFoundMessageImpl" name. CreateProperty wraps the
 * entity found for the selected element in the nested property. That property hides itself unless
 * InteractionModelHelper reports the entity as a found execution, so the setting appears only
 * where it applies.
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
	/// Factory class for the properties representing the execution's HideFoundMessage attribute.
	/// </summary>
	internal class ExecutionHideFoundMessagePropertyFactory : PropertyFactory {
		
		public ExecutionHideFoundMessagePropertyFactory(String displayName, String description, IResProvider resProvider)
			: base("$property.interaction20.execution.hideFoundMessage", "hideFoundMessageImpl", "$editor.boolean", "$property.category.general", displayName, description, resProvider) {
		}
		
		public override IProperty CreateProperty(Element element) {
			return new ExecutionHideFoundMessageProperty(this, ModelSearchHelper.GetEntity(element), PropertyName);
		}
		
		
		internal class ExecutionHideFoundMessageProperty : InspectorProperty {
			
			public ExecutionHideFoundMessageProperty(IPropertyDescriptor descriptor, Element element, String propertyName)
				: base(descriptor, element, propertyName) {
			}
			
			protected override bool IsHidden() {
				// The base hiding rule still counts, and this adds one more condition. For
				// example, if the base says visible but the entity is not a found execution, the
				// result is hidden. A non-Entity ModelElement reaches the helper as null.
				return base.IsHidden() || !InteractionModelHelper.IsFoundExecution(ModelElement as Entity);
			}
		}
	}
}
