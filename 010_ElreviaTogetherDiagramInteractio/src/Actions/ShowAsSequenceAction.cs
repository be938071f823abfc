/*
 * Switches a diagram to the "Sequence" view type, reloads it and flags its shape for rebuilding.
 * PostApply then selects the diagram's toolbox panel; no layout step runs.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.InternalAPI.IDEInterop;

namespace Elrevia.Together.DiagramInteraction.Actions
{
	internal class ShowAsSequenceAction : BaseDiagramAction
	{
		public ShowAsSequenceAction(ActionInitializer initializer)
			: base(initializer)
		{
		}
		public override bool IsApplicable(IActionContext context)
		{
			bool result = false;

			if (base.StandardIsApplicable(context))
			{
				ReferenceCollection refCollection = context.Subject as ReferenceCollection;

				if (refCollection != null)
				{
					string viewTypeValue = (refCollection as PropertyMap).getPropertyValue("@ViewType");

					// An unset view type or "Collaboration" qualifies. For example, a diagram
					// already set to "Sequence" gives false, so the action is hidden.
					result = (viewTypeValue == null) || "Collaboration".Equals(viewTypeValue);
				}
			}

			return result;
		}
		public override bool CanApply(IActionContext context)
		{
			// Blocked only when "$ReadOnly" equals "True"; null counts as writable.
			return (context.Subject != null)
				&& !System.Boolean.TrueString.Equals((context.Subject as PropertyMap).getPropertyValue("$ReadOnly"));
		}
		public override bool Apply(IActionContext context)
		{
			bool result = false;
			ReferenceCollection thisTypeDiag = context.Subject as ReferenceCollection;

			if (thisTypeDiag != null)
			{
				try
				{
					(thisTypeDiag as PropertyMap).setPropertyValue("@ViewType", "Sequence");
					thisTypeDiag.Reload();
					(thisTypeDiag as Element).setObjectPropertyValue("$rebuild_shape", true);
				}
				catch (VetoException)
				{
				}

				// True for any ReferenceCollection subject, even if a veto stopped the property
				// change or the reload.
				result = true;
			}

			return result;
		}
		public override void PostApply(IActionContext context)
		{
			ReferenceCollection thisTypeDiag = context.Subject as ReferenceCollection;

			if (thisTypeDiag != null)
			{
				IDiagramDrawing diagrDrawing = DiagramDrawingManagerAccess.Manager.getDiagram(thisTypeDiag);

				if (diagrDrawing != null)
				{
					// Runs only when the drawing manager has a drawing for this collection; the
					// panel is chosen by the diagram's unique-name ID.
					ActionsUtil.SelectToolboxPanel(thisTypeDiag.getUniqueName().getID());
						IdeService.Instance.ToolBox_ForceSelectCurrentTab();
				}
			}
		}
	}
}
