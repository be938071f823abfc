using System;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.ModuleManager;

using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Resources;


namespace Elrevia.Together.UMLDiagrams1x.DiagramComponent.Actions
{
	/// <summary>
	/// A "supports" link is a Dependency Link with the "supports" stereotype, running from a plain
	/// component to a component interface.
	/// </summary>
	internal class CreateSupportsLinkAction : BaseCreateLinkAction
	{
		/// <summary>
		/// Creates new Supports Link.
		/// </summary>
		/// <param name="initializer">Action Initializer</param>
		public CreateSupportsLinkAction(AbstractAction.ActionInitializer initializer): base(initializer,    "rc:design:DependencyLink")
		{
		}

		/// <summary>
		/// Checks if the action could be applied in the given context.
		/// </summary>
		/// <returns>Returns true if the action could be applied.</returns>
		public override bool CanApply(Elrevia.Together.OpenAPI3.Actions.IActionContext context)
		{
			// The stereotype goes on a new context made from the caller's one, so the caller's
			// context is not given the "supports" property.
			IActionContext ctx = Elrevia.Together.OpenAPI3.Actions.ActionsAccess.ContextCreator.CreateContext(context);
			base.AddElementPropertyToContext(ctx, "@stereotype", "supports");
			return base.CanApply(ctx);
		}

		/// <summary>
		/// Tries to performe the action.
		/// </summary>
		/// <returns>True if the action has been performed.</returns>
		public override bool Apply(Elrevia.Together.OpenAPI3.Actions.IActionContext context)
		{
			// As in CanApply, the stereotype is set on a derived context so the creation rules in
			// the base class see a "supports" dependency.
			IActionContext ctx = Elrevia.Together.OpenAPI3.Actions.ActionsAccess.ContextCreator.CreateContext(context);
			base.AddElementPropertyToContext(ctx, "@stereotype", "supports");
			return base.Apply(ctx);
		}
		
		/// <summary>
		/// Checks if the source is Component.
		/// </summary>
		/// <param name="context">Contains the target participant - the package.</param>
		/// <param name="participant">Contains the target participant - the package.</param>
		public override bool CanAcceptSource(Elrevia.Together.OpenAPI3.Actions.IActionContext context,Element participant)
		{
			
			// A null participant means the source node is still being made, so the node-create
			// action id is checked in its place.
			if (participant!=null)
			{
				// Only a Component without the "interface" stereotype can be the source.
				if (participant.getMetaInfo().TheRegistrationClass == "Component"
					&& ModelSearchHelper.GetEntity(participant).hasPropertyValue("@stereotype","interface")==false)
					return true;
			}
			else
			{
				string nodeCreateAction = (string)context.GetParameter("NODE_CREATE_ACTION");
				// The id must end with this action's Id followed by "$create_component"; a missing
				// parameter rejects the source.
				if (nodeCreateAction!=null && nodeCreateAction.EndsWith(Id+"$create_component"))
					return true;
			}

			return false;
		}

		/// <summary>
		/// Checks if the destination is Component Interface.
		/// </summary>
		/// <param name="context">Contains the target participant - the package.</param>
		/// <param name="participant">Contains the target participant - the package.</param>
		public override bool CanAcceptDestination(Elrevia.Together.OpenAPI3.Actions.IActionContext context,Element participant)
		{
			if (participant!=null)
			{
				// The destination must be a Component that has the "interface" stereotype, the
				// opposite of the source rule.
				if (participant.getMetaInfo().TheRegistrationClass == "Component"
					&& ModelSearchHelper.GetEntity(participant).hasPropertyValue("@stereotype","interface")==true)
					return true;
			}
			else
			{
				string nodeCreateAction = (string)context.GetParameter("NODE_CREATE_ACTION");
				// The toolbox id is matched exactly, while the other form must end with this
				// action's Id.
				if (nodeCreateAction!=null && ( nodeCreateAction.EndsWith(Id +"$create_component_interface") || "$create_component_interface_toolbox" == nodeCreateAction) )
					return true;
			}
			return false;
		}
	}

}
