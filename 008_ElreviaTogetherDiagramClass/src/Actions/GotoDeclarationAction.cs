/*
 * Opens the source file of the selected diagram element in the IDE. The action is applicable only
 * when the element is not a library element and the base action also allows it. PostApply then
 * passes context.Subject to the IIdeService obtained from the ServiceProvider.
 */
using Elrevia.SCI;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Model.Utils;
using static Elrevia.Together.OpenAPI3.SCI.SciHelperAccess;
using Elrevia.Together.OpenAPI3.ServiceProvider;

namespace Elrevia.Together.DiagramClass.Actions
{
  class GotoDeclarationAction : BaseDiagramAction
  {
    public GotoDeclarationAction(Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer initializer)
      : base(initializer)
    {
    }

    public override bool IsApplicable(IActionContext context)
    {
      // The library check runs first, so base.IsApplicable is not consulted for library elements.
      return !IsLibraryElement(context, null) && base.IsApplicable(context);
    }

    public override void PostApply(IActionContext context)
    {
      var e = context.Subject;
      if (e != null)
      {
        IIdeService service = ServiceProvider.Instance.GetService(typeof(IIdeService)) as IIdeService;
        service.OpenSourceFileFor(e);
      }
    }
  }
}
