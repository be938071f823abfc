/*
 * Registers the interactionName property of an interaction occurrence with the inspector.
 * CreateProperty wraps the entity behind the element, and the nested property opens an
 * InteractionOccurenceInteractionEditor, so the value is set by choosing an interaction in a tree
 * dialog.
 */
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Properties
{
    internal class InteractionOccurenceInteractionPropertyFactory : PropertyFactory
    {
        public InteractionOccurenceInteractionPropertyFactory(string displayName, string description, IResProvider resProvider) : base("$property.interaction20.interactionOccurence.interactionName", "interactionName", null, "$property.category.general", displayName, description, resProvider)
        {
        }

        public override IProperty CreateProperty(Element element)
        {
            // Resolves the entity for the element before building the property.
            return new InteractionOccurenceInteractionProperty(this, ModelSearchHelper.GetEntity(element), base.PropertyName);
        }

        internal class InteractionOccurenceInteractionProperty : InspectorProperty
        {
            /// <summary>
            /// Lazily created editor, cached for the lifetime of this property object.
            /// </summary>
            private IPropertyEditor myEditor;

            public InteractionOccurenceInteractionProperty(IPropertyDescriptor descriptor, Element element, string propertyName) : base(descriptor, element, propertyName)
            {
            }

            public override IPropertyEditor Editor
            {
                get
                {
                    // The editor is bound to the entity of ModelElement as it is at this first
                    // access.
                    if (myEditor == null)
                    {
                        myEditor = new InteractionOccurenceInteractionEditor(ModelSearchHelper.GetEntity(this.ModelElement));
                    }
                    return myEditor;
                }
            }
        }
    }
}
