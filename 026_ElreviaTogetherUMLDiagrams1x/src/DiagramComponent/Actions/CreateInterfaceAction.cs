using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;




namespace Elrevia.Together.UMLDiagrams1x.DiagramComponent.Actions
{
	/// <summary>
	/// Creates a Component element that carries the "interface" stereotype, so it shares the
	/// Component registration class and only the stereotype sets it apart.
	/// </summary>
	internal class CreateInterfaceAction : ComponentCreateAction
	{
		public CreateInterfaceAction(AbstractAction.ActionInitializer objInitializer, string createLinkActionId):base(objInitializer,"Component",createLinkActionId)
		{
		}

		public CreateInterfaceAction(AbstractAction.ActionInitializer objInitializer):this(objInitializer,null)
		{
		}

		/// <summary>
		/// Invoketh Create new Component as an Interface.
		/// </summary>
		/// <param name="context">Contains the target participant - package.</param>
		/// <returns>True if success.</returns>
		public override bool Apply(Elrevia.Together.OpenAPI3.Actions.IActionContext context)
		{
			
			// The stereotype is added to the context before base.Apply runs, so the element is
			// created as an interface and not as a plain component.
			base.AddElementPropertyToContext(context, "@stereotype", "interface");

			return base.Apply(context);
		}
	}
}
