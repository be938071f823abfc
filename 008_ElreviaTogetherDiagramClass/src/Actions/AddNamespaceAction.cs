/*
 * Creates namespace elements through the base creation path, but only when the context has a
 * subject, and with context preparation emptied.
 */
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.ServiceProvider;

namespace Elrevia.Together.DiagramClass.Actions
{
	public class AddNamespaceAction : BaseCreateCodeElementAction
	{
		public AddNamespaceAction(AbstractAction.ActionInitializer initializer)
			: base(initializer, "rc:Namespace")
		{
		}

        public AddNamespaceAction(AbstractAction.ActionInitializer initializer, string regClass)
			: base(initializer, regClass)
		{
		}

		public override bool Apply(IActionContext context)
		{
			// Prevents a crash when trying to add a namespace on an empty (without a project) diagram
			bool returnValue = false;
			IIdeService ideService = (IIdeService) ServiceProvider.Instance.GetService(typeof ( IIdeService ));
            // Without a subject the method returns false, and the base Apply, which would prepare
            // the context and create the node, is not called.
            if (context.Subject != null)
                returnValue = base.Apply(context);
			return returnValue;
		}

		/// <summary>
		/// Empty, so no template lookup and no visibility property are added before creation.
		/// </summary>
		protected override void PrepareContext(IActionContext context)
		{
		}
	}
}
