/*
 * Creates a statement block node on a sequence diagram. The block type comes from the constructor
 * or, when none was given, from a dialog preset to if. Apply derives message and statement order
 * numbers from the drop position and stores them, with the block type, on the new element. It
 * turns in-place editing off for default, else, finally and try blocks, and when the dialog is
 * cancelled.
 */
using System.Drawing;
using System.Windows.Forms;
using Elrevia.Together.Diagram.Basics;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.ToolBox;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;
using Elrevia.Together.UMLDiagrams1x.Common.Actions;
using Elrevia.Together.DiagramInteraction.Util;

namespace Elrevia.Together.DiagramInteraction.Actions
{
	/// <summary>
	/// Summary description for CreateStatementBlockAction.
	/// </summary>
	internal class CreateStatementBlockAction : BaseCreateNodeActionWithSpecColors, IToolboxAction
	{
		private string myBlockType;

		public CreateStatementBlockAction(AbstractAction.ActionInitializer initializer, string blockType) : base(initializer, "Conditional Block", "uml15", Color.FromArgb(0x7F, 0x7F, 0x7F), Color.Empty)
		{
			myBlockType = blockType;
		}

		public bool IsEnabled(IActionContext context)
		{
			bool rs = true;
			if (context != null)
			{				
				ReferenceCollection diagram = context.Diagram;
				if (diagram != null)
				{
					string viewType = diagram.getPropertyValue("@ViewType");
					rs = "Sequence".Equals(viewType);
				}
			}
			return rs;
		}

		/// <summary>
		/// A fixed type from the constructor skips the dialog; a cancelled dialog returns null,
		/// which Apply treats as a stop.
		/// </summary>
		protected virtual string GetBlockType()
		{
			if (myBlockType == null)
			{
				StatementTypeChooser chooser = new StatementTypeChooser();
				chooser.setValue("if"); // default choice
				if (chooser.ShowDialog(IdeService.Instance.MainIDEWindow) == DialogResult.OK)
				{
					return chooser.getValue();
				}
				else
				{
					return null;
				}
			}
			else
			{
				return myBlockType;
			}
		}

		public override bool Apply(IActionContext context)
		{
			string blockType = GetBlockType();
			if (blockType == null)
			{
				InvokeInplace = false;
				return false;
			}
			InvokeInplace = !blockType.Equals("default") && !blockType.Equals("else") && !blockType.Equals("finally") && !blockType.Equals("try");
			IDiagramDrawing drw = DiagramDrawingManagerAccess.Manager.getDiagram(context.Diagram);
			// Without a $bounds rectangle the Y coordinate is int.MaxValue, and that is the
			// position passed to both order lookups.
			Point position = new Point(0, int.MaxValue);
			object bounds = context.GetParameter("$bounds");
			if (bounds != null)
			{
				position = ((Rectangle)bounds).Location;
			}
			Entity realSubject = GetRealSubject(context);
			int orderNumber = InteractionToolUtil.defineMessageOrderEnt(realSubject, drw, position.Y);
			// The message order found for the position is decremented before it is stored and used
			// for the statement order; for example, a lookup of 4 stores @OrderNumber 3.
			orderNumber--;
			int stmtOrderNumber = InteractionToolUtil.defineStatementOrderEnt(realSubject, position.Y, orderNumber, drw);
			AddElementPropertyToContext(context, "@StatementType", blockType);
			AddElementPropertyToContext(context, "@OrderNumber", orderNumber.ToString());
			AddElementPropertyToContext(context, "@StmtOrderNumber", stmtOrderNumber.ToString());
			return base.Apply(context);
		}
	}
}
