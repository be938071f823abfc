/*
 * Link-creation action that also serves as a toolbox entry whose enablement depends on the
 * diagram's view type. IsEnabled delegates to CheckViewType, which subclasses override; this base
 * version accepts every diagram.
 */
using Elrevia.Together.Diagram.Basics;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.ToolBox;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DiagramInteraction.Actions
{
	/// <summary>
	/// Summary description for ViewTypeDependentAction.
	/// </summary>
	internal class ViewTypeDependentAction : BaseCreateLinkAction, IToolboxAction
	{
		public ViewTypeDependentAction(AbstractAction.ActionInitializer objInitializer, string sMetaclass) : base(objInitializer, sMetaclass)
		{
		}

		/// <summary>
		/// With no context or no diagram the entry stays enabled, and CheckViewType is not
		/// consulted.
		/// </summary>
		public bool IsEnabled(IActionContext context)
		{
			bool rs = true;
			if (context != null)
			{
				ReferenceCollection diagram = context.Diagram;
				if (diagram != null)
				{
					rs = CheckViewType(diagram);	
				}
			}
			return rs;
		}

		protected virtual bool CheckViewType(ReferenceCollection diagram)
		{
			return true;
		}
	}
}
