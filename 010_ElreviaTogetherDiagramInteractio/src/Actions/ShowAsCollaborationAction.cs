/*
 * Switches a diagram to the "Collaboration" view type, reloads it and flags its shape for
 * rebuilding. In PostApply it may lay the diagram out, then selects the diagram's toolbox panel.
 * Apply and PostApply share the doLayout field: Apply sets it and PostApply uses it and clears it.
 * For the layout to happen, PostApply must run after Apply on the same instance.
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
	internal class ShowAsCollaborationAction : BaseDiagramAction
	{
		/// <summary>
		/// Set by Apply and cleared by PostApply once the layout has run.
		/// </summary>
		private bool doLayout = false;

		public ShowAsCollaborationAction(ActionInitializer initializer)
			: base(initializer)
		{
		}
		public override bool CanApply(IActionContext context)
		{
			// Refused only when "$ReadOnly" equals "True"; a null or any other value allows it.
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
					(thisTypeDiag as PropertyMap).setPropertyValue("@ViewType", "Collaboration");
					thisTypeDiag.Reload();
					(thisTypeDiag as Element).setObjectPropertyValue("$rebuild_shape", true);
					// The layout decision is made after the reload, from the references the
					// collection then holds.
					this.doLayout = layoutOrNotLayout(thisTypeDiag);
				}
				catch (VetoException)
				{
				}

				// Reports success for any ReferenceCollection subject, even when a veto cut the
				// steps above short.
				result = true;
			}

			return result;
		}
		/// <summary>
		/// Returns false as soon as any "Object" reference has a "bounds" value. For example, one
		/// object with bounds gives false, so its stored positions are kept and no layout runs.
		/// With no objects, or no bounds, it returns true.
		/// </summary>
		private bool layoutOrNotLayout(ReferenceCollection refColl) {
			bool original = true;
			ReferenceEnumeration refEnum = refColl.references();

			while (refEnum.hasMoreElements()) {
				Reference reference = refEnum.next();
				string theMetaclass = reference.getMetaInfo().TheMetaclass;

				if ("Object".Equals(theMetaclass)) {
					PropertyMap propMap = reference;
					string value = propMap.getPropertyValue("bounds");

					if(value != null) {
						original = false;
						break;
					}
				}
			}

	        return original;
		}
		public override void PostApply(IActionContext context)
		{
			ReferenceCollection thisTypeDiag = context.Subject as ReferenceCollection;

			if (thisTypeDiag != null)
			{
				IDiagramDrawing diagrDrawing = DiagramDrawingManagerAccess.Manager.getDiagram(thisTypeDiag);

				if (diagrDrawing != null)
				{
					if (this.doLayout) {
						diagrDrawing.layout(false);
						// Cleared so that a later PostApply does not lay the diagram out again
						// unless Apply sets it once more.
						this.doLayout = false;
					}

					ActionsUtil.SelectToolboxPanel(thisTypeDiag.getUniqueName().getID());
					IdeService.Instance.ToolBox_ForceSelectCurrentTab();
				}
			}
		}
	}
}
