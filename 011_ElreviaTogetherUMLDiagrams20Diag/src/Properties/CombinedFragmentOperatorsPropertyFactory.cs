/*
 * Builds the inspector property for a combined fragment's operators. CreateProperty finds the
 * entity for the selected element with ModelSearchHelper and wraps it in the nested property. That
 * property supplies its own CombinedFragmentOperatorsEditor, and the base constructor gets null
 * where the boolean factory passes "$editor.boolean". The editor is created on first request and
 * reused after that.
 */
using System;

using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Properties {
	
	/// <summary>
	/// Factory class for the property representing the selected combined fragment's operators.
	/// </summary>
	internal class CombinedFragmentOperatorsPropertyFactory : PropertyFactory {
		
		public CombinedFragmentOperatorsPropertyFactory(String displayName, String description, IResProvider resProvider)
			: base("$property.interaction20.combinedFragment.operators", "_operators", null, "$property.category.general", displayName, description, resProvider) {
		}
		
		public override IProperty CreateProperty(Element element) {
			// The property is built on the entity that ModelSearchHelper finds for the selected
			// element, not on the element itself.
			return new CombinedFragmentOperatorsProperty(this, ModelSearchHelper.GetEntity(element), PropertyName);
		}
		
		
		internal class CombinedFragmentOperatorsProperty : InspectorProperty {
			
			/// <summary>
			/// Stays null until Editor is first read, then holds the same editor instance.
			/// </summary>
			private IPropertyEditor myEditor;
			
			public CombinedFragmentOperatorsProperty(IPropertyDescriptor descriptor, Element element, String propertyName)
				: base(descriptor, element, propertyName) {
			}
			
			public override IPropertyEditor Editor {
				get {
					if (myEditor == null) {
						// The `as` cast yields null when ModelElement is not an Entity, and that
						// null is what the editor receives.
						myEditor = new CombinedFragmentOperatorsEditor(ModelElement as Entity);
					}
					return myEditor;
				}
			}
		}
	}
}
