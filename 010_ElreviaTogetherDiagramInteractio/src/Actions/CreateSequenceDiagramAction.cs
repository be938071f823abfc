/*
 * Creates a diagram by setting its @ViewType to Sequence, the value that SequenceDiagramAction and
 * CreateStatementBlockAction test when enabling their actions; new diagrams are named from a
 * resource string.
 */
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;

using Elrevia.Together.DiagramInteraction.Util;

namespace Elrevia.Together.DiagramInteraction.Actions
{
	/// <summary>
	/// Summary description for CreateSequenceDiagramAction.
	/// </summary>
	internal class CreateSequenceDiagramAction : BaseCreateDiagramAction
	{
		public CreateSequenceDiagramAction(AbstractAction.ActionInitializer initializer) : base(initializer, "rc:Sequence Diagram")
		{
		}

		#region override process
		/// <summary>
		/// The default name is the MetaclassName resource looked up for the element registration
		/// class, not a fixed string.
		/// </summary>
		public override string DefaultName
		{
			get
			{
				return ResManager.GetStringResource("MetaclassName", ElementRegistrationClass);
			}
		}

		public override bool Apply(IActionContext context)
		{
			AddElementPropertyToContext(context, "@ViewType", "Sequence");
            return base.Apply(context);
		}

		#endregion
	}
}
