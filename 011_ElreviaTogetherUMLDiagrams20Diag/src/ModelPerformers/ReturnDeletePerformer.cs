/*
 * Deletes a return by dropping its entry from the shared message storage, keyed by the return's
 * UIN, and reports success unconditionally.
 */
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.ModelPerformers.MessageStorage;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.ModelPerformers
{
    public class ReturnDeletePerformer : Elrevia.Together.ModelBasics.BasicPerformers.BasicDeletePerformer
    {
        protected override bool Delete(Entity ret)
        {
            MessageStorageAccess.Storage.delete(ret.getUniqueName().getUin());
            return true;
        }
    }
}
