/*
 * Undoable command that moves one reference into a new container, using the model's copy helper
 * and a template prepared by the caller. A veto from the move is caught, so Execute does not throw
 * VetoException.
 */
using Elrevia.Together.OpenAPI3.Commands;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Undo;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Tools
{
  internal class MessageRouteCommand : IUndoableCommand
  {
    private string myDescription;
    private readonly Reference myMovedReference;
    private readonly Entity myNewContainer;
    private readonly Entity myTemplate;
    /// <summary>
    /// An empty array, so the command reports no undo contexts.
    /// </summary>
    private IUndoContext[] myUndoContexts = new IUndoContext[0];

    public MessageRouteCommand(Reference movedReference, Entity newContainer, Entity template)
    {
      // The description is read from resources once, at construction, under the key
      // Tools.RerouteMessage.Description.
      myDescription = ResourcesAccess.ResManager.CallerResourceProvider().GetString("Tools.RerouteMessage.Description");
      myMovedReference = movedReference;
      myNewContainer = newContainer;
      myTemplate = template;
    }

    public string Description
    {
      get
      {
        return myDescription;
      }
    }

    public IUndoContext[] GetUndoContexts()
    {
      return myUndoContexts;
    }

    public void Execute()
    {
      ICopyHelper copyHelp = myNewContainer.getModel().getCopyHelper();
      try
      {
        copyHelp.MoveTo(new Element[] { myMovedReference }, myNewContainer, myTemplate);
      }
      catch (Elrevia.Together.OpenAPI3.Model.Elements.VetoException) { }
    }
  }

}
