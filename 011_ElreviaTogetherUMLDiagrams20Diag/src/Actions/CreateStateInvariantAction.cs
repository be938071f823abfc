/*
 * Creates state invariant nodes, hidden from communication-diagram context menus, and after
 * creation tries to give the new diagram reference a bisque background.
 */
using System.Drawing;

using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Actions
{
	class CreateStateInvariantAction : BaseCreateNodeAction
	{
		public CreateStateInvariantAction(ActionInitializer initializer)
			: base(initializer, "SD20_StateInvariant")
		{
		}

		public override bool IsApplicable(IActionContext objContext)
		{
			return base.IsApplicable(objContext) && (objContext.UseArea != ActionUseArea.ActionUseArea_ContextMenu || !"CommunicationDiagram20".Equals(objContext.DiagramRegistrationClass));
		}

		public override void PostApply(IActionContext objContext)
		{
			if (CreatedReference != null)
			{
				try
				{
					// A VetoException from setting the color is swallowed, so the created node
					// keeps its default color.
					CreatedReference.setPropertyValue("background_color", ColorUtils.getColorString(Color.Bisque));
				}
				catch (VetoException)
				{
				}
			}
		}
	}
}
