/*
 * A sequence-diagram action that ends a branch at the selected message by calling
 * InteractionModelUtil.BranchMessageWithNone inside a model batch. IsApplicable allows it only for
 * a single selection on a diagram whose @ViewType is Sequence. CanApply requires the message to
 * belong to a branch and to be the last message in that branch's sorted list.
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
	internal class BranchWithNoneAction : BaseDiagramAction
	{
		
		public BranchWithNoneAction(AbstractAction.ActionInitializer initializer) : base(initializer)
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
			ReferenceCollection diag = (ReferenceCollection) temp_object;
			// Without a diagram or a resolved subject, the view type is not checked and the action
			// stays applicable.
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
			

			if (!base.CanApply(context))
			{
				return false;
			}
			
			Entity subject = GetRealSubject(context);
			if (subject != null && !Boolean.TrueString.Equals(subject.getPropertyValue("$ReadOnly")))
			{
				// @branchingAnchorUid identifies the element the branch hangs from. A message
				// without it is not part of a branch, so there is nothing to end.
				String branchingAnchorId = subject.getPropertyValue("@branchingAnchorUid");
				if (branchingAnchorId == null)
				{
					// no branch point defined just to organize the diagram
					return false;
				}
					
				Element temp_element = subject.getModel().findElement(branchingAnchorId);
				Entity branchingAnchor = temp_element as Entity;
				System.Collections.IList branchedMessages = InteractionModelUtil.GetSortedBranchedMessages(branchingAnchor);
				// Only the last message of the sorted branch qualifies. With three branched
				// messages, for example, only the third passes. A null list does not block the
				// action.
				if (branchedMessages != null && !branchedMessages[branchedMessages.Count - 1].Equals(subject))
				{
					return false;
				}
				
			}
			return true;
		}
		
		public override bool Apply(IActionContext context)
		{
			bool result = false;
			Entity subject = GetRealSubject(context);
			if (subject != null)
			{
				// The change runs as a transaction-helper batch, which hands the subject to
				// BranchMessageWithNone as data[0] and returns its boolean result.
				result = (bool) ModelAccess.getInstance().getTransactionHelper().ExecuteBatchProcess(new ModelBatch(this.BranchMessageWithNone), subject);
			}
			return result;
		}
		
		private System.Object BranchMessageWithNone(params System.Object[] data)
		{
			Entity subject = data[0] as Entity;
			return InteractionModelUtil.BranchMessageWithNone(subject);
		}
	}
}
