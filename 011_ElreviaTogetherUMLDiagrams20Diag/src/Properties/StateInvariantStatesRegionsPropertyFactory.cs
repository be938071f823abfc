using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Properties
{
    //factory for the states and regions of a state invariant
    internal class StateInvariantStatesRegionsPropertyFactory : PropertyFactory
    {
        /// <summary>
        /// The property is constraintText, not the OCL text (_constraint_text): its performer keeps
        /// the chosen states and regions as links of the invariant and the rest as plain text. It
        /// is shown only for the statesRegions kind.
        /// </summary>
        public StateInvariantStatesRegionsPropertyFactory(string displayName, string description, IResProvider resProvider) : base("$property.interaction20.stateInvariant.statesRegions", "constraintText", null, "$property.category.general", displayName, description, resProvider)
        {
        }

        public override IProperty CreateProperty(Element element)
        {
            return new StatesRegionsProperty(this, ModelSearchHelper.GetEntity(element), base.PropertyName);
        }

        internal class StatesRegionsProperty : InspectorProperty
        {
            private IPropertyEditor myEditor;

            public StatesRegionsProperty(IPropertyDescriptor descriptor, Element element, string propertyName) : base(descriptor, element, propertyName)
            {
            }

            /// <summary>
            /// Hidden unless the kind is exactly statesRegions, so an empty or unset kind hides it
            /// as well.
            /// </summary>
            protected override bool IsHidden()
            {
                Entity statInv = ModelSearchHelper.GetEntity(this.ModelElement);
                string kindString = statInv.getPropertyValue("_invariant_kind");
                //visible if kind is statesRegions
                return !"statesRegions".Equals(kindString);
            }

            /// <summary>
            /// The editor is created on first use and reused afterwards, and stays bound to the
            /// entity it was first created for.
            /// </summary>
            public override IPropertyEditor Editor
            {
                get
                {
                    if (myEditor == null)
                    {
                        myEditor = new StateInvariantStatesRegionsEditor(ModelSearchHelper.GetEntity(this.ModelElement));
                    }
                    return myEditor;
                }
            }
        }
    }
}
