/*
 * Lets the user choose, in a dialog, the class that a selected diagram object instantiates. On OK,
 * the chosen class's qualified name is stored in the object's $Instantiates property, and
 * ActionUtil.RebindMessages points the object's messages at that class. Cancelling, a null choice
 * or a veto all leave the result false.
 */
using System;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.DiagramInteraction.Properties;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.DiagramInteraction.Util;

namespace Elrevia.Together.DiagramInteraction.Actions
{
	public class ChooseClassAction : BaseDiagramAction
	{
		/// <summary>
		/// This is a resource key, not display text; the dialog title is looked up through the
		/// resource provider at run time.
		/// </summary>
		private const System.String INSTANTIATES_TITLE = "instantiates_dialog_title";

		public ChooseClassAction(AbstractAction.ActionInitializer initializer) : base(initializer)
		{
		}
		public override bool CanApply(IActionContext context)
		{
			// Any subject enables the action, even one that GetRealSubject cannot resolve. In that
			// case Apply simply returns false.
			return context.Subject != null;
		}
		
		public override bool Apply(IActionContext context)
		{
			bool result = false;
			Entity subject = GetRealSubject(context);
			if (subject != null)
			{
				System.String currentObjectTypeName = subject.getPropertyValue("$Instantiates");
				System.String dialogTitle = ResourcesAccess.ResManager.CallerResourceProvider().GetString(INSTANTIATES_TITLE);
				Elrevia.Together.InternalAPI.UI.Choosers.ElementChooser chooser = new InstantiatesClassChooser(null, subject, dialogTitle, 15038);
				if (chooser.ShowDialog(IdeService.Instance.MainIDEWindow) == System.Windows.Forms.DialogResult.OK)
				{
					Entity chosenClass = ModelSearchHelper.GetEntity(chooser.SelectedElement);
					if (chosenClass != null)
					{
						System.String chosenName = chosenClass.getPropertyValue("$qualified_name");
						try
						{
							// The name is set before the messages are rebound, so if setting it is
							// vetoed, the rebinding is skipped as well.
							subject.setPropertyValue("$Instantiates", chosenName);
							ActionUtil.RebindMessages(subject, chosenClass);
							result = true;
						}
						catch (VetoException)
						{
						}
					}
				}
			}
			return result;
		}
	}
}
