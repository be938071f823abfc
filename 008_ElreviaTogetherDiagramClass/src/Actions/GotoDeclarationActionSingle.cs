/*
 * Go-to-declaration action for classes whose source lives in one file. CanApply resolves a
 * Reference subject to its entity. It then requires a code class that is not a library element and
 * is either single-parted or has exactly one part. IsVisible reuses that test, so the entry is
 * hidden when the test fails. PostApply opens the subject's source file through IIdeService.
 */
using System.Resources;
using Elrevia.SCI;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.ModelView;
using Elrevia.Together.OpenAPI3.Resources;
using static Elrevia.Together.OpenAPI3.SCI.SciHelperAccess;
using Elrevia.Together.OpenAPI3.ServiceProvider;

namespace Elrevia.Together.DiagramClass.Actions
{
  class GotoDeclarationActionSingle : BaseDiagramAction
  {
    public GotoDeclarationActionSingle(AbstractAction.ActionInitializer initializer)
      : base(initializer)
    {
    }

    protected override bool IsVisible(IActionContext context)
    {
      return CanApply(context);
    }

    public override bool CanApply(IActionContext context)
    {
      Element subject = context.Subject;
      SciClass sciClass = SciHelper.FindSciElement(subject is Reference ? ((Reference)subject).getEntity() : subject) as SciClass;
      // Subjects that do not map to a code class are rejected here, before the part count is read.
      bool can = sciClass != null && !LibraryUtils.IsLibraryElement(context.Subject);
      if (can)
      {
        can = sciClass.IsSingleParted || sciClass.Parts.Count == 1;
      }
      return can;
    }

    public override void PostApply(IActionContext context)
    {
      Element subject = context.Subject;
      if (subject != null)
      {
        IIdeService service = ServiceProvider.Instance.GetService(typeof(IIdeService)) as IIdeService;
        service.OpenSourceFileFor(subject);
      }
    }
  }
}
