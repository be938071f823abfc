namespace Elrevia.Together.UMLDiagrams20.DiagramComponent.Actions
{
	using Elrevia.Together.Diagram.Basics.Actions;
	using Elrevia.Together.OpenAPI3.Actions;
	using Elrevia.Together.OpenAPI3.Actions.Utils;
	using Elrevia.Together.OpenAPI3.Model.Elements;

	/// <summary>This action creates a circle shaped node as a visual representation for an interface.</summary>
	internal class CreateInterfaceAsCircleAction : BaseCreateNodeAction
	{
		/// <summary>Constructor of the java-action.</summary>
		/// <param name="initializer">The initialization info.</param>
		public CreateInterfaceAsCircleAction (AbstractAction.ActionInitializer initializer)
            : base(initializer, "rc:design:Interface20")
		{
		}

		/// <seealso cref="BaseCreateNodeAction.Apply(IActionContext)"/>
		public override bool Apply(IActionContext context)
		{
            // The base creates the node first; CreatedReference stays null when nothing was
            // created, and then the circle flag is skipped.
            bool ret = base.Apply(context);
            if (this.CreatedReference != null)
            {
                try
                {
                    // The cast assumes the created reference is a PropertyMap; a veto on setting
                    // the view flag leaves the node in its default shape and the base result is
                    // still returned.
                    PropertyMap linkMap = (PropertyMap)this.CreatedReference;
                    linkMap.setPropertyValue("$circleView", true.ToString());
                }
                catch (VetoException)
                {
                }
            }
			return ret;
		}
	}
}
