/*
 * Lets the user print a diagram. It is offered in the diagram updater area and is enabled only
 * when the print license feature is allowed. Applying it opens a print preview dialog through the
 * command processor when at least one printer is installed, and otherwise shows a message.
 */
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.DiagramExtensions.Export.Printer;
using Elrevia.Together.InternalAPI.License;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using System.Drawing.Printing;
using Elrevia.Together.OpenAPI3.Commands;
using System.Windows.Forms;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.DiagramExtensions.Actions
{
    class PrintAction : BaseDiagramAction
	{
		public PrintAction(AbstractAction.ActionInitializer initializer) : base(initializer)
		{ 
		}

        public override bool IsApplicable(IActionContext objContext)
        {
            // In the DIAGRAM_UPDATER area the action is always applicable; any other area falls
            // back to the base check.
            if (ActionUseArea.DIAGRAM_UPDATER == objContext.UseArea)
            {
                return true;
            }
            return base.IsApplicable(objContext);
        }

        public override bool CanApply(IActionContext context)
        {
            bool canApply = false;
            // When the license feature is not allowed the base check is skipped and the action
            // stays disabled.
            if (LicenseManagerAccess.LicenseManager.IsFeatureAllowed("license.print.diagram"))
            {
                canApply = base.CanApply(context);
            }
            return canApply;          
        }
       
		public override void PostApply(IActionContext context)
		{
			// With zero installed printers the preview dialog is not shown; a resource-based
			// message is shown instead.
			if (PrinterSettings.InstalledPrinters.Count > 0)
			{
				CommandProcessorAccess.CommandProcessor.ExecuteCommand(new ShowPrintDialogCommand());
			}
			else
			{
				string message =  ResourcesAccess.ResManager.CallerResourceProvider().GetString("PrintDialog.NoPrintersInstalled.Caption");
				MessageBox.Show(message);
			}
		}

		/// <summary>
		/// Wraps showing the print preview dialog as a command so it runs through the command
		/// processor.
		/// </summary>
		class ShowPrintDialogCommand : ICommand
		{
			public void Execute()
			{
				TgPrintPreviewDialog ppdlg = new TgPrintPreviewDialog();
				ppdlg.ShowDialog();
			}
		}
	}
}
