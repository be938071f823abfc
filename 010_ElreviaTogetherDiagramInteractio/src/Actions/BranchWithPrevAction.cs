/*
 * Starts a branch at the selected message, joined with the previous message, by running
 * InteractionModelUtil.BranchMessageWithPrevious in a model batch. Applicability is the same as
 * for the none-branch action: one selected element on a Sequence diagram.
 */
using System;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.DiagramInteraction.Util;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.Batch;

namespace Elrevia.Together.DiagramInteraction.Actions
{
	internal class BranchWithPrevAction : BaseDiagramAction
	{
		
		public BranchWithPrevAction(AbstractAction.ActionInitializer initializer) : base(initializer)
		{
		}
		
		public override bool IsApplicable(IActionContext context)
		{
			if (!base.StandardIsApplicable(context))
			{
				return false;
			}
			//if selected more than 1 elements
			if (context.SubjectCount > 1)
			{
				return false;
			}

			object temp_object;
			temp_object = context.Diagram;
			ReferenceCollection diag = (ReferenceCollection)temp_object;
			if (diag != null)
			{
				Entity subject = GetRealSubject(context);
				if (subject != null)
				{
					System.String viewType = diag.getPropertyValue("@ViewType");
					if (!"Sequence".Equals(viewType))
					{
						// inappropriate kind of diagram
						return false;
					}
				}
			}
			return true;
		}

		public override bool CanApply(IActionContext context)
		{
			bool result = false;
			Reference elementReference = context.Subject as Reference;
			// Works on the diagram reference rather than the resolved entity, because the branch
			// helpers take the reference together with the diagram. A subject that is not a
			// reference gives false.
			if (elementReference != null && !Boolean.TrueString.Equals(elementReference.getPropertyValue("$ReadOnly")))
			{
				// A message that already has @branchingAnchorUid is in a branch. Only unbranched,
				// writable messages are passed to CanBranchMessage.
				if (elementReference.getEntity().getPropertyValue("@branchingAnchorUid") == null)
				{
					result = InteractionModelUtil.CanBranchMessage(elementReference, context.Diagram);
				}
			}
			return result;
		}
		
		public override bool Apply(IActionContext context)
		{
			bool result = false;
			Reference elementReference = context.Subject as Reference;
			
			if (elementReference != null)
			{
				// The reference and the diagram are passed in this order and read back by index,
				// so data[0] must be the reference and data[1] the diagram.
				result = (bool) ModelAccess.getInstance().getTransactionHelper().ExecuteBatchProcess(new ModelBatch(this.BranchMessageWithPrevious), elementReference, context.Diagram);
			}
			return result;
		}
		
		private System.Object BranchMessageWithPrevious(params System.Object[] data)
		{
			Reference elementReference = data[0] as Reference;
			ReferenceCollection diag = data[1] as ReferenceCollection;
			return InteractionModelUtil.BranchMessageWithPrevious(elementReference, diag);
		}
	}
}
