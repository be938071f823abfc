/*
 * For a subject whose link leads to an operation, this action selects that operation in the model
 * view tree and shows the model explorer. CanApply only checks that ActionUtil.GetOperationForLink
 * finds an operation. PostApply repeats the lookup instead of keeping state from CanApply, and
 * does nothing if the subject or operation is now null.
 */
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.ModelView;

namespace Elrevia.Together.DiagramInteraction.Actions
{
	internal class SelectMethodAction : BaseDiagramAction
	{
		public SelectMethodAction(ActionInitializer initializer)
			: base(initializer)
		{
		}
		public override bool CanApply(IActionContext context)
		{
			bool result = false;
			Entity subject = base.GetRealSubject(context);

			if (subject != null)
			{
				result = !(Util.ActionUtil.GetOperationForLink(subject) == null);
			}

			return result;
		}
		public override void PostApply(IActionContext context)
		{
			Entity subject = base.GetRealSubject(context);

			if (subject != null)
			{
				Entity operation = Util.ActionUtil.GetOperationForLink(subject);

				if (operation != null)
				{
					// Selection is made by the operation's unique-name ID, not by the entity
					// object.
					ModelViewAccess.GetInstance().ModelViewTree.Selection.SetSelection(operation.getUniqueName().getID());
					// The IDE service is looked up from the OpenAPI3 service provider each time
					// PostApply runs.
					IIdeService ideSrv = OpenAPI3.ServiceProvider.ServiceProvider.Instance.GetService(typeof(IIdeService)) as IIdeService;
					ideSrv.ShowModelExplorer(true);
				}
			}
		}
	}
}
