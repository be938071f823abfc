/*
 * Route tool that reattaches one end of a message to another node. canRouteLink checks the move
 * with the copy helper's CanMoveTo and treats a veto as a refusal. routeLink performs the same
 * move through a MessageRouteCommand run by the command processor. Both build the same template,
 * whose ParentReference is the target node's reference.
 */
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;
using Elrevia.Together.Diagram.Basics;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Tools;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.OpenAPI3.Commands;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Tools
{

  public class MessageRouteTool : BaseRouteLinkTool
  {
    public MessageRouteTool() : base()
    {
    }

    protected override void routeLink()
    {
      Reference linkRef = ((IDiagramElement)(myDiagramLink)).ElementReference;
      ICopyHelper copyHelp = linkRef.getModel().getCopyHelper();

      // myChangeDest picks the end being rerouted: the destination reference when true, the source
      // reference otherwise.
      Reference movedEnd = (myChangeDest) ? (Reference)linkRef.Destination : (Reference)linkRef.Source;
      Reference destination = this.NewNode.ElementReference;

      Entity template = linkRef.getModel().createEntityTemplate();
      template.setObjectPropertyValue("ParentReference", destination);

      CommandProcessorAccess.CommandProcessor.ExecuteUndoableCommand(
          new MessageRouteCommand(movedEnd, this.NewNode.ElementEntity, template));
    }

    protected override bool canRouteLink(IDiagramElement node)
    {
      Reference linkRef = ((IDiagramElement)(this.myDiagramLink)).ElementReference;
      Entity destination = node.ElementEntity;
      ICopyHelper copyHelp = linkRef.getModel().getCopyHelper();

      Reference movedEnd = (myChangeDest) ? (Reference)linkRef.Destination : (Reference)linkRef.Source;
      Reference destRef = node.ElementReference;


      Entity template = linkRef.getModel().createEntityTemplate();
      template.setObjectPropertyValue("ParentReference", destRef);


      // Stays false when CanMoveTo vetoes, so a vetoed target is simply refused.
      bool canMove = false;
      try
      {
        canMove = copyHelp.CanMoveTo(new Element[] { movedEnd }, destination, template);
      }
      catch (Elrevia.Together.OpenAPI3.Model.Elements.VetoException) { }

      return canMove;
    }
  }

}
