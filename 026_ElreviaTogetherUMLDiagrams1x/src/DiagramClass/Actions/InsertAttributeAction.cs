/*
 * Creates an attribute member whose type name is preset to "Integer" in the context before the
 * base member creation runs.
 */
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.UMLDiagrams1x.Common.Actions;
using Elrevia.Together.Diagram.Basics.Actions;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Actions
{
    /// <summary>
    /// Extends <code>BaseCreateMemberAction</code> class.
    /// The action creates a new attribute whose type is Integer.
    /// </summary>
    public class InsertAttributeAction : BaseCreateMemberAction
    {
        public InsertAttributeAction(AbstractAction.ActionInitializer initializer, string regClass)
            : base(initializer, regClass)
        {
        }

        public override bool Apply(IActionContext context)
        {
            // The value must be in the context before base.Apply, which performs the creation.
            AddElementPropertyToContext(context, "$typeName", "Integer");
            return base.Apply(context);
        }
    }
}
