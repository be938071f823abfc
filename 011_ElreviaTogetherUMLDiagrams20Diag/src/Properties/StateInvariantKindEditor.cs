/*
 * Offers the state invariant kinds as fixed combo box choices with localized labels.
 */
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Properties
{
    //editor for the metaattribute kind, wich contains the 2 possible values for the invariant
    internal class StateInvariantKindEditor : ComboBoxEditor
    {
        internal StateInvariantKindEditor()
            : base("$interaction20.editor.stateInvariant.kind", true)
        {
        }

        protected override string[,] GetData()
        {
            // These first-column values are the exact strings the invariant factories compare
            // _invariant_kind against, so renaming one changes which property is shown.
            return new string[,]{
                {"statesRegions", "StateInvariant.Kind.StatesRegions"},
                {"oclExpression", "StateInvariant.Kind.OclExpression"},
            };
        }

        protected override IResProvider GetResourceProvider()
        {
            // Uses the same resource provider lookup as the message sort editor.
            return ResourcesAccess.ResManager.CallerResourceProvider();
        }
    }
}
