/*
 * Link-creation tool whose source is a frame rather than a lifeline element. To accept a
 * destination, the frame's first mounting region becomes the source target and the AnchorResolver
 * returns paste ranges for it. A destination inside an SD20_Lifeline is accepted only if its
 * anchor lies in that lifeline's range. On creation only the destination end is anchored, as the
 * before or after destination anchor at the drop point.
 */
using System;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils.Anchor;
using Elrevia.Together.Diagram.Basics;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Tools;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.OpenAPI3;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using System.Drawing;
using System.Collections;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Tools
{

  public class TieFrameTool : BaseCreateLinkTool
  {
    private AnchorResolver myResolver;

    public TieFrameTool() : base(true)
    {
      myResolver = new AnchorResolver(ModelAccess.getInstance());
    }

    protected override void PrepareContextForCreate(IActionContext context, Element subject, ICreateElementAction action)
    {
      base.PrepareContextForCreate(context, subject, action);

      // Without a destination node there is nothing to anchor, so the template is left as the base
      // prepared it.
      if (base.DestNode == null)
        return;

      Entity message = context.Template;    // the message provided by the framework
      Entity destination = base.DestNode.ElementEntity;
      ReferenceCollection diagram = context.Diagram;

      Entity interaction = InteractionModelHelper.GetInteraction(diagram);

      bool isBefore = true;
      Entity anchor = InteractionToolsHelper.GetAnchor(destination, diagram, base.Diagram, this.DestPoint.Y, ref isBefore);
      if (anchor != null)
      {
        if (isBefore)
          message.setObjectPropertyValue("message_destination_before_anchor", anchor);
        else
          message.setObjectPropertyValue("message_destination_after_anchor", anchor);
      }
    }

    protected override bool CanAcceptDestination(IActionContext context, IDiagramElement destination, Point atPoint)
    {
      ReferenceCollection diagram = context.Diagram;
      Entity interaction = InteractionModelHelper.GetInteraction(diagram);

      Entity destinationLifeline = ModelSearchHelper.FindParentByMetaclass(destination.ElementEntity, "SD20_Lifeline", true);
      if (destinationLifeline == null)
        return false;

      Entity firstRegion = InteractionModelHelper.GetFirstMountingRegionForFrame(this.SourceNode.ElementEntity);

      bool isBefore = true;
      Entity destAnchor = InteractionToolsHelper.GetAnchor(destination.ElementEntity, diagram, base.Diagram, atPoint.Y, ref isBefore);

      // The source target is built from the frame's first mounting region alone, with no anchor or
      // side flag, unlike the destination target.
      CreateTarget sourceTarget = new CreateTarget(firstRegion);
      CreateTarget destTarget = new CreateTarget(destination.ElementEntity, destAnchor, !isBefore);
      AnchorProcessorInput input = new AnchorProcessorInput(interaction, null);

      IList ranges = myResolver.getPasteRanges(input, sourceTarget);

      // The destination lifeline's index in getLifeLinesEntities selects its range, so the ranges
      // must follow that lifeline order.
      PasteRange acceptedRange = (PasteRange)(ranges[input.getLifeLinesEntities().IndexOf(destinationLifeline)]);

      return acceptedRange.includes(destTarget);
    }
  }

}
