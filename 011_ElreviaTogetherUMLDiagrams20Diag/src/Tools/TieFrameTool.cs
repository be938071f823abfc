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

  /// <summary>
  /// Ties a frame to a lifeline. Only the destination end is anchored; the source is the frame
  /// itself.
  /// </summary>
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

      // Without a destination node there is nothing to anchor.
      if (base.DestNode == null)
        return;

      Entity tmpMessage = context.Template;    // the message provided by the framework
      Entity tmpDestination = base.DestNode.ElementEntity;
      ReferenceCollection tmpDiagram = context.Diagram;

      Entity tmpInteraction = InteractionModelHelper.GetInteraction(tmpDiagram);

      bool isBefore = true;
      // The anchor follows the destination Y and is stored under the message destination
      // properties.
      Entity tmpAnch = InteractionToolsHelper.GetAnchor(tmpDestination, tmpDiagram, base.Diagram, this.DestPoint.Y, ref isBefore);
      if (tmpAnch != null)
      {
        if (isBefore)
          tmpMessage.setObjectPropertyValue("message_destination_before_anchor", tmpAnch);
        else
          tmpMessage.setObjectPropertyValue("message_destination_after_anchor", tmpAnch);
      }
    }

    protected override bool CanAcceptDestination(IActionContext context, IDiagramElement destination, Point atPoint)
    {
      ReferenceCollection tmpDiagram = context.Diagram;
      Entity tmpInteraction = InteractionModelHelper.GetInteraction(tmpDiagram);

      Entity tmpDestination = ModelSearchHelper.FindParentByMetaclass(destination.ElementEntity, "SD20_Lifeline", true);
      if (tmpDestination == null)
        return false;

      // The frame's first mounting region acts as the source position when the ranges are worked
      // out.
      Entity tmpFirstRegion = InteractionModelHelper.GetFirstMountingRegionForFrame(this.SourceNode.ElementEntity);

      bool isBefore = true;
      Entity tmpDestAnch = InteractionToolsHelper.GetAnchor(destination.ElementEntity, tmpDiagram, base.Diagram, atPoint.Y, ref isBefore);

      CreateTarget tmpSource = new CreateTarget(tmpFirstRegion);
      // !isBefore means the tie point goes after its anchor.
      CreateTarget tmpCreateDest = new CreateTarget(destination.ElementEntity, tmpDestAnch, !isBefore);
      AnchorProcessorInput tmpInput = new AnchorProcessorInput(tmpInteraction, null);

      IList tmpRanges = myResolver.getPasteRanges(tmpInput, tmpSource);

      // Ranges are listed in lifeline order, so the destination lifeline's index selects its
      // range.
      PasteRange tmpAccept = (PasteRange)(tmpRanges[tmpInput.getLifeLinesEntities().IndexOf(tmpDestination)]);

      return tmpAccept.includes(tmpCreateDest);
    }
  }

}
