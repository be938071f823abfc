namespace Elrevia.Together.UMLDiagrams20.DiagramComponent.Actions
{
	using Elrevia.Together.Diagram.Basics.Actions;
	using Elrevia.Together.OpenAPI3.Actions;
	using Elrevia.Together.OpenAPI3.Actions.Utils;

	/// <summary>This java-action creates an aggregation association between two entities.</summary>
	internal class CreateAggregatesLinkAction : BaseCreateLinkAction
	{
		/// <summary>Constructor of the java-action.</summary>
		/// <param name="initializer">The initialization info.</param>
		public CreateAggregatesLinkAction (AbstractAction.ActionInitializer initializer)
            : base(initializer, "KernelAssociation20")
		{
		}

		/// <summary>Checks if this action can be applied to the given context.</summary>
		/// <param name="context">The context where the action is called from.</param>
		/// <returns> True is the context is appropriate and the action can be called.</returns>
		public override bool CanApply(IActionContext context)
		{
			// The "@link" value is added to a copied context, so the caller's context is left
			// unchanged while the base check sees the link as an aggregation.
			IActionContext ctx = ActionsAccess.ContextCreator.CreateContext(context);
			this.AddElementPropertyToContext(ctx, "@link","aggregation");
            return base.CanApply(ctx);
		}

        ///<summary> Gets the context and applies the action.
        /// </summary>
        /// <param name = "context"> Context of the action with which everything should be algorithmically decided.
        ///</param>
        public override bool Apply(IActionContext context)
        {
            // Apply builds its own copy again because the context passed here is not the one
            // CanApply modified; without the "@link" property the base would create a plain
            // association.
            IActionContext ctx = ActionsAccess.ContextCreator.CreateContext(context);
            this.AddElementPropertyToContext(ctx, "@link", "aggregation");
            return base.Apply(ctx);
        }
	}
}
