/*
 * Node-creation tool that, after the base preparation, resolves the subject to an Entity or to the
 * entity behind a Reference. It stores the anchor found at the Y of the computed bounds on the
 * template as anchorBefore or anchorAfter.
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
  public class StateInvariantCreateTool : BaseCreateNodeTool
  {
    public StateInvariantCreateTool() : base()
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
      Entity anchor = InteractionToolsHelper.GetAnchor(subject, context.Diagram, base.Diagram, this.calculateBounds().Location.Y, ref isBefore);
      // No anchor means neither property is set, leaving placement to what the base preparation
      // already put in the template.
      if (anchor != null)
      {
        if (isBefore)
          context.Template.setObjectPropertyValue("anchorBefore", anchor);
        else
          context.Template.setObjectPropertyValue("anchorAfter", anchor);
      }
    }
  }

}
