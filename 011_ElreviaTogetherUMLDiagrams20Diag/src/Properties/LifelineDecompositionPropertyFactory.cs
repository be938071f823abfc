/*
 * Makes a lifeline's decomposing interaction editable in the inspector through
 * LifelineDecompositionEditor; choosing an interaction in its dialog yields that interaction's
 * unique identifier, and cancelling keeps the old value.
 */
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Properties
{
    //factory for the metaattribute decomposingInteraction
    internal class LifelineDecompositionPropertyFactory : PropertyFactory
    {
        public LifelineDecompositionPropertyFactory(string displayName, string description, IResProvider resProvider) : base("$property.interaction20.lifeline.decomposition", "decomposingInteraction", null, "$property.category.general", displayName, description, resProvider)
        {
        }

        public override IProperty CreateProperty(Element element)
        {
            // Builds a fresh property on every call, each around the entity found for the element.
            return new LifelineDecompositionProperty(this, ModelSearchHelper.GetEntity(element), base.PropertyName);
        }

        internal class LifelineDecompositionProperty : InspectorProperty
        {
            /// <summary>
            /// Per-property cache for the editor; it stays null until Editor is first read.
            /// </summary>
            private IPropertyEditor myEditor;

            public LifelineDecompositionProperty(IPropertyDescriptor descriptor, Element element, string propertyName) : base(descriptor, element, propertyName)
            {
            }

            public override IPropertyEditor Editor
            {
                get
                {
                    if (myEditor == null)
                    {
                        // The editor captures the entity at this moment and is not recreated on
                        // later reads.
                        myEditor = new LifelineDecompositionEditor(ModelSearchHelper.GetEntity(this.ModelElement));
                    }
                    return myEditor;
                }
            }
        }
    }
}
