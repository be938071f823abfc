namespace Elrevia.Together.UMLDiagrams20.DiagramComponent.Actions
{
	using Elrevia.Together.OpenAPI3.Actions;
	using Elrevia.Together.OpenAPI3.Actions.Utils;
	using Elrevia.Together.UMLDiagrams1x.Common.Actions;

	/// <summary>
	/// Creates a Component20 node in the "uml20" language, optionally joined to the source element
	/// by the link action given at construction.
	/// </summary>
	internal class CreateComponentAction : CreateUmlNodeAction
	{
		/// <param name="initializer">The initialization info.</param>
		public CreateComponentAction(AbstractAction.ActionInitializer initializer) : this(initializer, null)
		{
		}

        /// <param name="initializer">The initialization info.</param>
        /// <param name="linkActionId">The java-action that will be invoked to create a link that connects the this component with the new one.</param>
        /// <seealso cref="CreateUmlNodeAction"/>
        public CreateComponentAction(AbstractAction.ActionInitializer initializer, string linkActionId)
			: base(initializer, "Component20", "uml20", linkActionId)
		{
        }

        /// <summary>Gets the context and applies the action.
        ///</summary>
        /// <param name="context">Context of the action with which everything should be algorithmically decided.
        ///</param>
        public override bool Apply(IActionContext context)
        {
            // The flag goes into a copied context so the caller's context does not keep it after
            // this call.
            IActionContext ctx = ActionsAccess.ContextCreator.CreateContext(context);
            this.AddElementPropertyToContext(ctx, "@isIndirectlyInstantiated", true.ToString());
            base.Apply(ctx);
            // The base result is ignored, so this method always reports success.
            return true;
        }
	}
}
