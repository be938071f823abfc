/*
 * Restricts a link-creation action to diagrams whose @ViewType is Collaboration or unset, by
 * overriding the view check that ViewTypeDependentAction.IsEnabled calls; each check is traced to
 * the debug monitor.
 */
using System;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.InternalAPI.Diagnostics;

namespace Elrevia.Together.DiagramInteraction.Actions
{
	/// <summary>
	/// Summary description for CollaborationDiagramAction.
	/// </summary>
	internal class CollaborationDiagramAction : ViewTypeDependentAction
	{
		public CollaborationDiagramAction(AbstractAction.ActionInitializer objInitializer, string sMetaclass) : base (objInitializer, sMetaclass)
		{
		}

		protected override bool CheckViewType(ReferenceCollection diagram)
		{
			bool rs = false;
			string viewType = diagram.getPropertyValue("@ViewType");
			// An unset view type counts as collaboration, so diagrams that never recorded one keep
			// the action, while Sequence or any other value disables it.
			rs = viewType == null || "Collaboration".Equals(viewType); // cannot add to sequence diagram
			DebugMonitor.Trace(this, string.Concat(new object[] { "<<<< Collaboration Diagram action ", base.Id, " + viewType:", viewType, " result:", rs, "Sequence" }));
			return rs;
		}
	}
}
