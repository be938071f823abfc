using Elrevia.Together.OpenAPI3.Undo;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.InternalAPI.Util.Undo
{
  /// <summary>
  /// An undo context identified only by its id string; contexts with equal ids are equal.
  /// </summary>
  public class UndoContext : IUndoContext
  {
    private static IUndoContext ourModelViewContext = new UndoContext("$undocontext.modelview");

    public const string DIAGRAM_CONTEXT_PREFIX = "diagram:";

    private string myId;

    public UndoContext(string id)
    {
      myId = id;
    }

    public string ContextId
    {
      get
      {
        return myId;
      }
    }
    
    public override bool Equals(object obj)
    {
      // Compares with any IUndoContext by id, so other implementations with the same id count as
      // equal.
      return (obj is IUndoContext && ContextId == ((IUndoContext) obj).ContextId);
    }

    public override int GetHashCode()
    {
      return myId.GetHashCode();
    }

    /**
       * This creates and returns a context associated with the diagram's ReferenceCollection.
       * This context can be used to obtain control of all model elements that are included
       * within that diagram when doing undoable transactions.
       * @param rc the ReferenceCollection representing the diagram
       * @return the context based on the ReferenceCollection
       */
    public static IUndoContext CreateContextForDiagram(ReferenceCollection rc)
    {
      // Gives the same id for the same diagram, so repeated calls yield contexts that compare
      // equal.
      return new UndoContext(DIAGRAM_CONTEXT_PREFIX + rc.getUniqueName().getID());
    }

    /**
     * A placeholder context that represents the ModelView.
     * 
     * @return the ModelView context.
     */
    public static IUndoContext ModelViewContext
    {
      get
      {
        return ourModelViewContext;
      }
    }
  }
}
