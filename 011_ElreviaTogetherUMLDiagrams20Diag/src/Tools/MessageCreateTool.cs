/*
 * Link-creation tool for messages between lifeline content. During the drag, CanAcceptDestination
 * asks an AnchorResolver for the paste ranges that the source position allows. A destination is
 * accepted only if its anchor falls inside the range for its lifeline. On creation,
 * PrepareContextForCreate finds anchors for both ends at the source and destination points and
 * stores them on the message template as before or after anchors. Links without a destination node
 * get no anchors.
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

  public class MessageCreateTool : BaseCreateLinkTool
  {
    /// <summary>
    /// Resolver built once per tool from the shared model access and reused for every destination
    /// check.
    /// </summary>
    private AnchorResolver myResolver;

    public MessageCreateTool() : base(true)
    {
      myResolver = new AnchorResolver(ModelAccess.getInstance());
    }

    protected override void PrepareContextForCreate(IActionContext context, Element subject, ICreateElementAction action)
    {
      base.PrepareContextForCreate(context, subject, action);

      if (base.DestNode == null) // the user wanted a lost or found message
        return;

      Entity message = context.Template;    // the message provided by the framework
      Entity source = base.SourceNode.ElementEntity;
      Entity destination = base.DestNode.ElementEntity;
      ReferenceCollection diagram = context.Diagram;

      Entity interaction = InteractionModelHelper.GetInteraction(diagram);


      // Source end: the anchor is searched within the source element at the Y where the drag
      // started.
      bool isBefore = true;
      Entity anchor = InteractionToolsHelper.GetAnchor(source, diagram, base.Diagram, this.SourcePoint.Y, ref isBefore);
      if (anchor != null)
      {
        if (isBefore)
          message.setObjectPropertyValue("message_source_before_anchor", anchor);
        else
          message.setObjectPropertyValue("message_source_after_anchor", anchor);
      }

      // Reset because the previous GetAnchor call may have changed isBefore through ref; without
      // this the destination could inherit the source's flag.
      isBefore = true;
      anchor = InteractionToolsHelper.GetAnchor(destination, diagram, base.Diagram, this.DestPoint.Y, ref isBefore);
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
      // Only elements inside an SD20_Lifeline can receive a message; anything else is rejected
      // before any anchor work.
      if (destinationLifeline == null)
        return false;

      bool isBefore = true;
      Entity sourceAnchor = InteractionToolsHelper.GetAnchor(this.SourceNode.ElementEntity, diagram, base.Diagram, this.SourcePoint.Y, ref isBefore);

      bool isDestBefore = true;
      Entity destAnchor = InteractionToolsHelper.GetAnchor(destination.ElementEntity, diagram, base.Diagram, atPoint.Y, ref isDestBefore);

      // Both targets are given the negation of their isBefore flag.
      CreateTarget sourceTarget = new CreateTarget(this.SourceNode.ElementEntity, sourceAnchor, !isBefore);

      CreateTarget destTarget = new CreateTarget(destination.ElementEntity, destAnchor, !isDestBefore);
      AnchorProcessorInput input = new AnchorProcessorInput(interaction, null);

      // The result is indexed by the destination lifeline's position in
      // input.getLifeLinesEntities(), so the ranges must follow that lifeline order.
      IList ranges = myResolver.getPasteRanges(input, sourceTarget);

      PasteRange acceptedRange = (PasteRange)(ranges[input.getLifeLinesEntities().IndexOf(destinationLifeline)]);

      return acceptedRange.includes(destTarget);
    }
  }

}
