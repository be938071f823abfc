/*
 * Selects, in the model tree, the class named by the subject's $Instantiates property, and then
 * shows the model explorer. IsApplicable checks only that the property holds non-whitespace text.
 * PostApply looks the name up as a fully qualified class name relative to the subject; if no class
 * is found, nothing is selected or shown.
 */
using System;
using Elrevia.SCI;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.ModelView;
using Elrevia.Together.OpenAPI3.Resources;
using static Elrevia.Together.OpenAPI3.SCI.SciHelperAccess;
using Elrevia.Together.OpenAPI3.ServiceProvider;

namespace Elrevia.Together.DiagramClass.Actions
{
  public class SelectInModelViewAction : BaseDiagramAction
  {
    public SelectInModelViewAction(Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer initializer)
      : base(initializer)
    {
    }

    public override bool IsApplicable(IActionContext context)
    {
      bool result = false;
      if (base.IsApplicable(context))
      {
        Element subject = context.Subject;
        if (subject != null)
        {
          String className = ((PropertyMap)subject).getPropertyValue("$Instantiates");
          // Example: "  " trims to length 0 and disables the action, as does a null property;
          // "Foo.Bar" enables it.
          if (className != null && className.Trim().Length > 0)
          {
            result = true;
          }
        }
      }
      return result;
    }

    public override void PostApply(IActionContext context)
    {
      Element subject = context.Subject;
      if (subject != null)
      {
        String className = ((PropertyMap)subject).getPropertyValue("$Instantiates");
        Entity targetClass = SciHelper.FindClassByFQName(className, subject);
        if (targetClass != null)
        {
          ((IModelTree)ModelViewAccess.GetInstance().ModelViewTree).Selection.SetSelection(targetClass.getUniqueName().getID());
          IIdeService service = ServiceProvider.Instance.GetService(typeof(IIdeService)) as IIdeService;
          service.ShowModelExplorer(true);
        }
      }
    }
  }
}
