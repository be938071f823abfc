/*
 * Navigation action that opens the source file of the class instantiated by the selected element.
 * It is hidden in design projects. It is disabled when no class is found or when the class's
 * package carries $libraryImport. The work happens in PostApply through the IDE service.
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
    /// Summary description for GoToClassAction.
    /// </summary>
    internal class GoToClassAction : BaseDiagramAction
    {
        public GoToClassAction(AbstractAction.ActionInitializer initializer) : base(initializer)
        {
        }

        #region default action overridding
        public override bool IsApplicable(IActionContext context)
        {
            bool rs = false;
            if (base.IsApplicable(context))
            {
                // go to method is not available when sequence diagram was constructed by project analyzer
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
                Entity clazz = ActionUtil.GetInstantiatedClass(element);
                if (clazz != null)
                {
                    Entity pkg = ModelSearchHelper.FindParentPackage(clazz);
                    // A class with no parent package counts as navigable. A package that has
                    // $libraryImport at all, whatever its value, disables the action.
                    rs = (pkg == null || !pkg.hasProperty("$libraryImport"));
                }
            }
            return rs;
        }

        public override void PostApply(IActionContext context)
        {
            Entity link = GetRealSubject(context);
            if (link != null)
            {
                // The class is resolved again here rather than kept from CanApply, so the action
                // holds no state between calls.
                Entity clazz = ActionUtil.GetInstantiatedClass(link);
                if (clazz != null)
                {
                    // The IDE service is fetched from the service provider on each run.
                    IIdeService service = ServiceProvider.Instance.GetService(typeof (IIdeService)) as IIdeService;
                    service.OpenSourceFileFor(clazz);
                }
            }
        }
        #endregion
    }
}
