/*
 * Node-creation tool that records where the new node sits in the sequence. After the base
 * preparation it resolves the subject and looks up an anchor at the Y of the computed bounds. It
 * writes that anchor to the template as anchorBefore or anchorAfter.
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
  public class ExecutionCreateTool : BaseCreateNodeTool
  {
    public ExecutionCreateTool() : base()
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

      // isBefore starts true and GetAnchor may change it through ref; when no anchor is found the
      // template keeps no anchor property.
      bool isBefore = true;
      Entity anchor = InteractionToolsHelper.GetAnchor(subject, context.Diagram, base.Diagram, this.calculateBounds().Location.Y, ref isBefore);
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
