/*
 * Opens the source of the operation that a selected message link refers to, through the IDE
 * service. The action is hidden in design projects. It is disabled when the link has no operation
 * or when the operation's project carries $libraryImport.
 */
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.ServiceProvider;

using Elrevia.Together.DiagramInteraction.Util;

namespace Elrevia.Together.DiagramInteraction.Actions
{
    /// <summary>
    /// Action that opens editor on method.
    /// </summary>
    internal class GoToMethodAction : BaseDiagramAction
    {
        public GoToMethodAction(AbstractAction.ActionInitializer initializer) : base(initializer)
        {
        }

        #region default action overridding
        public override bool IsApplicable(IActionContext context)
        {
            bool rs = false;
            if (base.IsApplicable(context))
            {
                // go to operation is not available when sequence diagram was constructed by project analyzer
                rs = !ProjectUtils.IsDesignProject(context.Subject); //get to class ca navigate to method also
            }
            return rs;
        }

        public override bool CanApply(IActionContext context)
        {
            bool rs = false;
            Entity element = GetRealSubject(context);
            if (element != null)
            {
                // Unlike GoToClassAction, the library check looks at the operation's project,
                // found by FindParentByMetaclass with its third argument set to true, rather than
                // at a package.
                Entity operation = ActionUtil.GetOperationForLink(element);
                rs = operation != null;
                if (rs)
                {
                    Entity prj = ModelSearchHelper.FindParentByMetaclass(operation, "Project" , true);
                    rs = !prj.hasProperty("$libraryImport");
                }
            }
            return rs;
        }

        public override void PostApply(IActionContext context)
        {
            Entity link = GetRealSubject(context);
            if (link != null)
            {
                // The operation is looked up again from the link rather than reused from CanApply.
                Entity operation = ActionUtil.GetOperationForLink(link);
                if (operation != null)
                {
                    IIdeService service = ServiceProvider.Instance.GetService(typeof (IIdeService)) as IIdeService;
                    service.OpenSourceFileFor(operation);
                }
            }
        }
        #endregion
    }
}
