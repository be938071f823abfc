/*
 * Presents a lifeline's connectable element type with a custom LifelineTypeEditor, registered
 * under "_connectableElementType". The factory wraps the entity found for the selected element.
 * The nested property uses the same read-only rule as the lifeline part property, locking once
 * RepresentsWasSet holds. Its editor is created once and then cached.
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
	/// Factory class for the property representing the type of the selected lifeline.
	/// </summary>
	internal class LifelineTypePropertyFactory : PropertyFactory {
		
		public LifelineTypePropertyFactory(String displayName, String description, IResProvider resProvider)
			: base("$property.interaction20.lifeline.connectableElementType", "_connectableElementType", null, "$property.category.general", displayName, description, resProvider) {
		}
		
		public override IProperty CreateProperty(Element element) {
			return new LifelineTypeProperty(this, ModelSearchHelper.GetEntity(element), PropertyName);
		}
		
		
		internal class LifelineTypeProperty : InspectorProperty {
			
			/// <summary>
			/// Cached editor, null until Editor is first read.
			/// </summary>
			private IPropertyEditor myEditor;
			
			public LifelineTypeProperty(IPropertyDescriptor descriptor, Element element, String propertyName)
				: base(descriptor, element, propertyName) {
			}
			
			protected override bool IsReadOnly() {
				// Replaces the base read-only rule entirely, as the lifeline part property does,
				// so both lock together once RepresentsWasSet is true.
				return InteractionModelHelper.RepresentsWasSet(ModelSearchHelper.GetEntity(ModelElement));
			}
			
			public override IPropertyEditor Editor {
				get {
					if (myEditor == null) {
						// Built even while the property is read-only, since this getter does not
						// check IsReadOnly before creating the editor.
						myEditor = new LifelineTypeEditor(ModelSearchHelper.GetEntity(ModelElement));
					}
					return myEditor;
				}
			}
		}
	}
}
