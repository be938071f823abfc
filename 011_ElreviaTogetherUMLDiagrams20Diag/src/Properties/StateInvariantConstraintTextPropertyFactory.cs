/*
 * Shows an invariant's OCL constraint text in the inspector as a text area under its own OCL
 * category, only while the invariant's kind is oclExpression, so it and the states-and-regions
 * property are never shown together.
 */
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Properties
{
    //factory for the metaattribute constraint_text
    internal class StateInvariantConstraintTextPropertyFactory : PropertyFactory
    {
        /// <summary>
        /// Unlike the chooser-based factories, this passes a text area editor id and overrides no
        /// Editor.
        /// </summary>
        public StateInvariantConstraintTextPropertyFactory(string displayName, string description, IResProvider resProvider) : base("$property.interaction20.stateInvariant.constraintText", "_constraint_text", "$editor.textarea", "$category.interaction20.OCLinvariant", displayName, description, resProvider)
        {
        }

        public override IProperty CreateProperty(Element element)
        {
            return new StateInvariantConstraintTextProperty(this, ModelSearchHelper.GetEntity(element), base.PropertyName);
        }

        internal class StateInvariantConstraintTextProperty : InspectorProperty
        {
            public StateInvariantConstraintTextProperty(IPropertyDescriptor descriptor, Element element, string propertyName) : base(descriptor, element, propertyName)
            {
            }

            protected override bool IsHidden()
            {
                Entity statInv = ModelSearchHelper.GetEntity(this.ModelElement);
                // A missing or different kind keeps the text hidden: for example, "statesRegions"
                // or null makes the comparison false, so IsHidden returns true.
                string kindString = statInv.getPropertyValue("_invariant_kind");
                //visible if kind is oclExpression
                return !"oclExpression".Equals(kindString);
            }
        }
    }
}
