/*
 * Creates an attribute node whose type name is preset to "Integer", by putting that value into the
 * context before the base creation runs.
 */
using Elrevia.Together.UMLDiagrams1x.Common.Actions;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Actions
{
    public class CreateAttributeAction : CreateUmlNodeAction
    {
        public CreateAttributeAction(AbstractAction.ActionInitializer initializer, string regClass)
            : base(initializer, regClass)
        {
        }

        public override bool Apply(IActionContext context)
        {
            AddElementPropertyToContext(context, "$typeName", "Integer");
            return base.Apply(context);
        }
    }
}
