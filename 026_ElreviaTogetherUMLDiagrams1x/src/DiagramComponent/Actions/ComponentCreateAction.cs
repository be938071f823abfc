/*
 * Creation action for component diagram nodes, built on CreateUmlNodeAction with the fixed
 * argument "uml15" and an optional link action id. It narrows where the node may be created by
 * rejecting a parent component stereotyped "interface".
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramComponent.Actions {
    using Elrevia.Together.OpenAPI3.Actions;
    using Elrevia.Together.OpenAPI3.Actions.Utils;
    using Elrevia.Together.OpenAPI3.Model.Elements;
    using Elrevia.Together.UMLDiagrams1x.Common.Actions;

    internal class ComponentCreateAction : CreateUmlNodeAction
    {
           public ComponentCreateAction(AbstractAction.ActionInitializer initializer, string metaclass, string createLinkActionId)
                      : base(initializer, metaclass, "uml15", createLinkActionId)
           {}

           public ComponentCreateAction(AbstractAction.ActionInitializer initializer, string metaclass)
                      : this(initializer, metaclass, null)
           {}

    /// <summary>
    /// Returns true only when the base check passes and a real parent exists. The parent is refused
    /// only when it is both of metaclass "Component" and has stereotype "interface"; any other
    /// parent is accepted.
    /// </summary>
    public override bool IsApplicable(IActionContext context) {
      bool result = false;
      if (base.IsApplicable(context)) {
        Entity parent = GetRealParent(context);
        if (parent != null) {
          if (!"Component".Equals(parent.getUniqueName().getMetaclass()) ||
            !"interface".Equals(parent.getPropertyValue("@stereotype"))) {
                result = true;
          }
        }
      }
      return result;
    }
  }

}
