/*
 * Decides whether a node-creation action is offered, limiting it to projects of a given kind and
 * profile. Constructors that take isDesign turn on a check that the enclosing project's design
 * flag equals isDesign; the others turn it off. IsApplicable passes only if the base test passes,
 * a Project entity encloses the real parent, the design check holds when it is on, and, when a
 * profile was given, the project's $profile property equals it.
 */
namespace Elrevia.Together.UMLDiagrams1x.Common.Actions;

using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.Diagram.Basics.Util;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

public class CreateUmlNodeAction : BaseCreateNodeAction
{
  private string myProfile;
  private bool myIsDesign;
  private bool myDontCheckProjectType;
  public CreateUmlNodeAction(AbstractAction.ActionInitializer initializer, string regClass, string profile, bool isDesign, string linkActionId)
    : this(initializer, regClass, profile, linkActionId)
  {
    // The linkActionId constructor ran first and set myDontCheckProjectType to true, so this line
    // turns the design check back on.
    myIsDesign = isDesign;
    myDontCheckProjectType = false;
  }
  public CreateUmlNodeAction(AbstractAction.ActionInitializer initializer, string regClass, string profile, bool isDesign)
    : this(initializer, regClass, profile, isDesign, null)
  {
  }
  public CreateUmlNodeAction(AbstractAction.ActionInitializer initializer, string regClass, string profile)
    : this(initializer, regClass, profile, null)
  {
  }
  public CreateUmlNodeAction(AbstractAction.ActionInitializer initializer, string regClass, string profile, string linkActionId)
    : base(initializer, regClass, null, linkActionId)
  {
    myProfile = profile;
    myDontCheckProjectType = true;
  }
  /// <summary>
  /// With no profile and isDesign true, the action is offered only inside design projects, whatever
  /// their profile.
  /// </summary>
  public CreateUmlNodeAction(AbstractAction.ActionInitializer initializer, string regClass)
    : this(initializer, regClass, null, true)
  {
  }
  public override bool IsApplicable(IActionContext context)
  {
    bool result = false;
    if (base.IsApplicable(context))
    {
      Entity projectEntity = ModelSearchHelper.FindParentByMetaclass(GetRealParent(context), "Project", true);
      if (projectEntity != null)
      {
        if (myDontCheckProjectType || myIsDesign == ProjectUtils.IsDesignProject(projectEntity))
        {
          result = (myProfile == null) || (myProfile == projectEntity.getPropertyValue("$profile"));
        }
      }
    }
    return result;
  }
}
