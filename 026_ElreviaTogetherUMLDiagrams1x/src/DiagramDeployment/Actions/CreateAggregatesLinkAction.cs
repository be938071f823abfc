/*
 * Creates an association link marked as aggregation. Either end must be a Component whose
 * stereotype is not "interface". Each check and the apply step run on a context created from the
 * caller's context.
 */
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.DiagramDeployment.Actions
{
	internal class CreateAggregatesLinkAction : BaseCreateLinkAction
	{
		public CreateAggregatesLinkAction( Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer context ) : base( context, "rc:design:AssociationLink" )
		{
		}

		public override bool CanApply( IActionContext context )
		{
			// CanApply and Apply both add "@link" = "aggregation", so the check and the creation
			// see the same link kind.
			IActionContext newCTX = Elrevia.Together.OpenAPI3.Actions.ActionsAccess.ContextCreator.CreateContext( context ); 
			AddElementPropertyToContext( newCTX, "@link", "aggregation" );
			return base.CanApply( newCTX );
		}

		public override bool Apply( IActionContext context )
		{
			IActionContext newCTX = Elrevia.Together.OpenAPI3.Actions.ActionsAccess.ContextCreator.CreateContext( context ); 
			AddElementPropertyToContext( newCTX, "@link", "aggregation" );
			return base.Apply( newCTX );
		}
		public override bool CanAcceptSource( IActionContext context, Element participant )
		{
			IActionContext newCTX = Elrevia.Together.OpenAPI3.Actions.ActionsAccess.ContextCreator.CreateContext( context ); 
			// The source and destination checks differ only in the parameter key, spelled exactly
			// "Sourceregclass" and "DestinationRegClass".
			return CanAcceptParticipant( newCTX, participant, "Sourceregclass" );
		}
		public override bool CanAcceptDestination( IActionContext context, Element participant )
		{
			IActionContext newCTX = Elrevia.Together.OpenAPI3.Actions.ActionsAccess.ContextCreator.CreateContext( context ); 
			return CanAcceptParticipant( newCTX, participant, "DestinationRegClass" );
		}

		private bool CanAcceptParticipant( IActionContext context, Element participant, string property )
		{
			// With no element yet, the decision rests only on the registration class named in the
			// context parameter.
			if (participant == null)
			{
				string regClass = (string)context.GetParameter(property);
				return "Component" == regClass;
			}
			// For an existing element both must hold: its registration class is "Component", and
			// its entity lacks the "interface" stereotype that ComponentShape draws as a circle.
			return 
				participant.getMetaInfo().TheRegistrationClass == "Component" &&
				!Elrevia.Together.OpenAPI3.Model.Utils.ModelSearchHelper.GetEntity(participant).hasPropertyValue( "@stereotype", "interface" );
		}
	}
}
