/*
 * Base for link actions available only on sequence diagrams. It enables them when @ViewType is
 * exactly Sequence, and its isCreateReference returns false, so created links get no reference
 * element.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.InternalAPI.Diagnostics;

namespace Elrevia.Together.DiagramInteraction.Actions
{
	/// <summary>
	/// Summary description for SequenceDiagramAction.
	/// </summary>
	internal class SequenceDiagramAction : ViewTypeDependentAction
	{
		public SequenceDiagramAction(AbstractAction.ActionInitializer objInitializer, string sMetaclass) : base(objInitializer, sMetaclass)
		{

		}

		protected override bool CheckViewType(ReferenceCollection diagram)
		{
			bool rs = false;
			string viewType = diagram.getPropertyValue("@ViewType");
			// Unlike CollaborationDiagramAction, an unset view type does not qualify here, and the
			// comparison is case-sensitive.
			rs = "Sequence".Equals(viewType);
			DebugMonitor.Trace(this, string.Concat(new object[] { "<<<< Sequenece Diagram action ", base.Id, " viewType:", viewType, " result:", rs, "Sequence" }));
			return rs;
		}

		/// <summary>
		/// No reference on sequence diagram objects should be created
		/// </summary>
		protected override bool isCreateReference(Entity origin, Reference parentRef, Reference template)
		{
			return false;
		}
	}
}
