/*
 * Opens the definition of a code member in the IDE. IsApplicable requires a non-library subject
 * that the base action accepts and whose entity maps to a SciMember with a non-null Definition.
 * PostApply repeats the same lookup and opens the definition only if it is still there, so nothing
 * happens if the member or its definition is gone by then.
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
  class GotoDefinitionAction : BaseDiagramAction
  {
    public GotoDefinitionAction(Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer initializer)
      : base(initializer)
    {
    }

    public override bool IsApplicable(IActionContext context)
    {
      if (!IsLibraryElement(context, null) && base.IsApplicable(context))
      {
        SciMember member = SciHelper.FindSciElement(ModelSearchHelper.GetEntity(context.Subject)) as SciMember;
        if (member != null)
        {
          SciMemberDefinition definition = member.Definition;
          return definition != null;
        }
      }
      return false;
    }

    public override void PostApply(IActionContext context)
    {
      // Resolves the subject to its entity the same way IsApplicable does, so both steps look at
      // the same member.
      var e = ModelSearchHelper.GetEntity(context.Subject);
      if (e != null)
      {
        IIdeService service = ServiceProvider.Instance.GetService(typeof(IIdeService)) as IIdeService;
        SciMember member = SciHelper.FindSciElement(e) as SciMember;
        if (member != null)
        {
          SciMemberDefinition definition = member.Definition;
          if (definition != null)
          {
            service.OpenSourceFile(definition);
          }
        }
      }
    }
  }
}
