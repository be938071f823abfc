/*
 * Inserts an operation into the selected element's parent, with a label that depends on the
 * language. The isProc flag selects procedure-style creation: it adds "$issubroutine" = "True" and
 * picks subroutine or procedure wording for vbnet and delphi. Apply calls CreateNode directly
 * instead of the inherited Apply, so it puts the public "@visibility" into the context itself.
 */
using Elrevia.SCI;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Resources;
using static Elrevia.Together.OpenAPI3.SCI.SciHelperAccess;
using Elrevia.Together.OpenAPI3.ModelView;

namespace Elrevia.Together.DiagramClass.Actions
{
  public class InsertOperationAction : CreateMemberAction
  {
    /// <summary>
    /// False unless the isProc constructor sets it; the other constructors create functions.
    /// </summary>
    private bool myIsProc;
    public InsertOperationAction(AbstractAction.ActionInitializer initializer, string regClass)
      : base(initializer, regClass)
    {
    }

    public InsertOperationAction(AbstractAction.ActionInitializer initializer)
      : this(initializer, "rc:Operation")
    {
    }

    public InsertOperationAction(AbstractAction.ActionInitializer initializer, bool isProc)
      : this(initializer)
    {
      myIsProc = isProc;
    }

    public override IActionUIDescriptor GetUIDescriptor(IActionContext context)
    {
      // Non-ActionUIDescriptor results become null at the as-cast and are returned as null.
      IActionUIDescriptor descriptor = base.GetUIDescriptor(context) as ActionUIDescriptor;
      if (descriptor is ActionUIDescriptor)
      {
        Entity subject = this.GetRealSubject(context);
        if (subject != null)
        {
          IResProvider resProvider = ResourcesAccess.ResManager.CallerResourceProvider();
          ((ActionUIDescriptor)descriptor).SetUIResourceText(ActionUIResource.Name, getUiResource(subject, resProvider, ((PropertyMap)subject).getPropertyValue("$language")), resProvider);
        }
      }
      return descriptor;
    }

    private string getUiResource(Entity container, IResProvider resProvider, string language)
    {
      string key = null;


      // Example: vbnet with myIsProc gives text_add_subroutine, delphi with it gives
      // text_add_procedure, and both give text_add_function without it. Any other language, or
      // null, falls to text_add_operation.
      switch (language)
      {
        case "vbnet":
          key = myIsProc ? "text_add_subroutine" : "text_add_function";
          break;
        case "delphi":
          key = myIsProc ? "text_add_procedure" : "text_add_function";
          break;
        default:
          key = "text_add_operation";
          break;

      }
      return key;
    }

    public override bool Apply(IActionContext context)
    {
      bool result = false;
      Entity subject = GetRealSubject(context);
      if (subject != null)
      {
        AddElementPropertyToContext(context, "@visibility", "public");
        ((PropertyMap)subject).getPropertyValue("$language");
        if (myIsProc)
        {
          AddElementPropertyToContext(context, "$issubroutine", bool.TrueString);
        }
        // The node is created in the subject's parent, not in the subject. A subject with no
        // parent creates nothing, and Apply returns false.
        Entity parent = subject.getParent();
        if (parent != null)
        {
          result = CreateNode(parent, context);
        }
      }
      return result;
    }
  }
}
