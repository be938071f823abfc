/*
 * Node-creation tool that first lets the base prepare the create context. It then resolves the
 * subject to an entity and asks InteractionToolsHelper.GetAnchor for an anchor at the new node's
 * vertical position. The anchor goes on the template as the before or after mounting-region
 * anchor.
 */
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Tools;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.OpenAPI3;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.Diagram.Basics;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Tools
{
  public class CombinedFragmentCreateTool : BaseCreateNodeTool
  {
    public CombinedFragmentCreateTool() : base()
    {
    }

    protected override void PrepareContextForCreate(IActionContext context)
    {
      base.PrepareContextForCreate(context);

      Entity subject;
      // The subject may be an Entity, or a Reference that is resolved to its entity; any other
      // type fails the cast.
      if (context.Subject is Entity)
        subject = (Entity)context.Subject;
      else
        subject = ((Reference)(context.Subject)).getEntity();

      bool isBefore = true;
      Entity anchor = InteractionToolsHelper.GetAnchor(subject, context.Diagram, base.Diagram, this.calculateBounds().Location.Y, ref isBefore);
      if (anchor != null)
      {
        if (isBefore)
          context.Template.setObjectPropertyValue("mounting_region_before_anchor", anchor);
        else
          context.Template.setObjectPropertyValue("mounting_region_after_anchor", anchor);
      }
    }
  }

}
