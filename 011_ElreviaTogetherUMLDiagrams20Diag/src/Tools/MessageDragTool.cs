/*
 * Drag tool that moves a message link only vertically. setData captures the link and its shape's
 * points, and drawOutlines shifts those points by the drag's Y delta and draws them as an XOR
 * outline. moveElements then picks the outcome. If the drop height changes the order on the
 * sending side, the sending element is moved within its own parent to the new anchor. Otherwise
 * the shape is cut down to the shifted first and last points.
 */
using System.Drawing;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Tools;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Tools
{

  public class MessageDragTool : LinkDragTool
  {
    /// <summary>
    /// Outline points taken from the shape in setData; drawOutlines shifts them in place and
    /// moveElements reads their ends.
    /// </summary>
    private Point[] myPoints;
    private IDiagramLink myMessage;
    private MessageShape20 myShape;

    public MessageDragTool() : base()
    {
    }

    public override void setData(params object[] data)
    {
      // Only data[1] is used, and it must be the dragged message link whose shape is a
      // MessageShape20.
      myMessage = (IDiagramLink)data[1];
      myShape = (MessageShape20)(myMessage.LinkShape);

      myPoints = myShape.getPointArray();
    }

    protected override void moveElements(params object[] data)
    {
      if (this.orderChanging())
      {
        Entity movedElement = (Entity)(((Link)(myMessage).ElementEntity).Source);

        if (InteractionModelHelper.IsFoundInvocation(movedElement)) // User wants to pass a message form a found anchor to an invocation located in his interaction
          movedElement = InteractionModelHelper.GetReceiveExecution(movedElement);

        Reference movedRef = this.Diagram.DiagramReference.FindReferenceForOrigin(movedElement);
        // The template's ParentReference is the parent's own diagram reference, so the move
        // reorders inside the same parent rather than reparenting.
        Reference parentRef = this.Diagram.DiagramReference.FindReferenceForOrigin(movedElement.getParent());

        Entity template = movedElement.getModel().createEntityTemplate();
        template.setObjectPropertyValue("ParentReference", parentRef);

        Entity anchor;
        bool isBefore = true;
        anchor = InteractionToolsHelper.GetAnchor(movedElement.getParent(), this.Diagram.DiagramReference, this.Diagram, this.LastPoint.Y, ref isBefore);
        if (anchor != null)
        {
          if (isBefore)
            template.setObjectPropertyValue("anchorBefore", anchor);
          else
            template.setObjectPropertyValue("anchorAfter", anchor);
        }

        try
        {
          ICopyHelper copyHelp = movedElement.getModel().getCopyHelper();
          copyHelp.MoveTo(new Element[] { movedRef }, movedElement.getParent(), template);
        }
        catch (Elrevia.Together.OpenAPI3.Model.Elements.VetoException) { }
      }
      else
      {
        // No reorder: the shape keeps only the shifted ends, so a route
        // (0,50),(0,60),(80,60),(80,50) dragged down by 10 becomes (0,60),(80,60).
        myShape.setPoints(new Point[] { myPoints[0], myPoints[myPoints.Length - 1] });
      }
    }

    private bool orderChanging()
    {
      Entity messageSource = (Entity)(((Link)(myMessage).ElementEntity).Source);

      // When the link's source is a found invocation the order check uses the link's destination
      // node, otherwise its source node.
      if (InteractionModelHelper.IsFoundInvocation(messageSource))
        return InteractionToolsHelper.IsOrderChanged((IDiagramNode)this.myMessage.Destination, this.LastPoint.Y, this.Diagram);
      else
        return InteractionToolsHelper.IsOrderChanged((IDiagramNode)this.myMessage.Source, this.LastPoint.Y, this.Diagram);
    }

    protected override void drawOutlines(Point delta)
    {
      // Only Y changes and X stays fixed, so the outline moves up or down but never sideways.
      for (int i = 0; i < myPoints.Length; i++)
        myPoints[i] = new Point(myPoints[i].X, myPoints[i].Y + delta.Y);

      this.drawOutline();
      this.IsOutlinesDrawn = true;
    }

    protected override void drawOutline()
    {
      this.DrawingView.getViewGraphics().DrawXORPolygon(this.MovedPen, this.myPoints);
    }
  }

}
