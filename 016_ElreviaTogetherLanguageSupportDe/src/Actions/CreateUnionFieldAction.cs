/*
 * Creates union fields as attribute elements: the constructor binds the base creation logic to
 * "rc:Attribute", and creation marks the template with a unionField property first.
 */
using Elrevia.Together.DiagramClass.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.LanguageSupport.Delphi.Actions{

    public class CreateUnionFieldAction : BaseCreateCodeElementAction {

        public CreateUnionFieldAction(AbstractAction.ActionInitializer initializer)
            : base(initializer, "rc:Attribute") {
        }

        protected override Entity CreateEntity(Entity parent, string metaclass, Entity template,
            Elrevia.Together.OpenAPI3.Actions.IActionContext context) {
            // This runs before base.CreateEntity, so the base already sees the template marked
            // with the unionField property.
            template.setObjectPropertyValue("unionField", "");
            return base.CreateEntity(parent, metaclass, template, context);
        }

    }

}
