/*
 * Creates synchronization bars on state charts: the base action builds the element in black, and
 * Apply first adds an $orientation property chosen by the horizontal flag. The two subclasses fix
 * that flag to horizontal or vertical, each with an optional link action id.
 */
using System.Drawing;

using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Actions;

using Elrevia.Together.UMLDiagrams1x.Common.Actions;

namespace Elrevia.Together.UMLDiagrams1x.DiagramStateChart.Actions
{
  class CreateForkAction : BaseCreateNodeActionWithSpecColors
  {
    /// <summary>
    /// Fixed at construction; true produces "horizontal", false produces "vertical".
    /// </summary>
    private bool myHorizontalFlag;
    public CreateForkAction(AbstractAction.ActionInitializer initializer, bool horizontal, string linkActionId)
      : base(initializer, "Synchronization Bar", "uml15", linkActionId, Color.Black, Color.Empty)
    {
      myHorizontalFlag = horizontal;
    }
    public CreateForkAction(AbstractAction.ActionInitializer initializer, bool horizontal)
      : this(initializer, horizontal, null)
    { }
    public override bool Apply(IActionContext context)
    {
      string orientation = myHorizontalFlag ? "horizontal" : "vertical";
      // The orientation is put on the context before base.Apply runs, so the new element is
      // created with it.
      AddElementPropertyToContext(context, "$orientation", orientation);
      return base.Apply(context);
    }
  }
  class CreateHForkAction : CreateForkAction
  {
    /// <summary>
    /// Without a link action id, null is passed on.
    /// </summary>
    public CreateHForkAction(AbstractAction.ActionInitializer initializer)
      : this(initializer, null)
    { }
    public CreateHForkAction(AbstractAction.ActionInitializer initializer, string linkActionId)
      : base(initializer, true, linkActionId)
    { }
  }
  class CreateVForkAction : CreateForkAction
  {
    public CreateVForkAction(AbstractAction.ActionInitializer initializer)
      : this(initializer, null)
    { }
    public CreateVForkAction(AbstractAction.ActionInitializer initializer, string linkActionId)
      : base(initializer, false, linkActionId)
    { }
  }
}
