/*
 * Creates an interaction operand node, first making sure the action context carries an entity
 * template and marking that template so the post-create performer is called.
 */
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Actions
{
	internal class CreateInteractionOperandAction : BaseCreateNodeAction
	{
		public CreateInteractionOperandAction(ActionInitializer initializer)
			: base(initializer, "SD20_InteractionOperand")
		{
		}

		public override bool Apply(IActionContext context)
		{
			Entity template = context.Template;
			if (template == null)
			{
				template = context.Subject.getModel().createEntityTemplate();
				// The new template is registered as $template, so base Apply sees the same object
				// that is marked below.
				ActionsAccess.ContextCreator.AddContextParameter(context, "$template", template);
			}
			
			template.setObjectPropertyValue("call_post_create_performer", "yes");
			return base.Apply(context);
		}
	}
}
