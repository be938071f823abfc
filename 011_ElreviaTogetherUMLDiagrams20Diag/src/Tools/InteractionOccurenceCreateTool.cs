/*
 * Node-creation tool that places the new node relative to existing content. It resolves the
 * creation subject to an entity and finds an anchor at the Y of the computed bounds. That anchor
 * is stored on the template as the before or after mounting-region anchor.
 */
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Tools;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.OpenAPI3;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Tools
{
  public class InteractionOccurenceCreateTool : BaseCreateNodeTool
  {
    public InteractionOccurenceCreateTool() : base()
    {
    }

    protected override void PrepareContextForCreate(IActionContext context)
    {
      base.PrepareContextForCreate(context);

      Entity subject;
      if (context.Subject is Entity)
        subject = (Entity)context.Subject;
      else
        subject = ((Reference)(context.Subject)).getEntity();

      bool isBefore = true;
      // The lookup is scoped to the subject and uses the Y of the bounds this tool computes for
      // the new node.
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
