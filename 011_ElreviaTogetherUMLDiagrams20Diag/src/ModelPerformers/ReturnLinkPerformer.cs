/*
 * Answers a return link's endpoints from the shared message storage instead of from the model.
 * Entries are looked up by the link's UIN, and both ends come back null when no entry exists.
 */
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.ModelPerformers.MessageStorage;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.ModelPerformers
{
    public class ReturnLinkPerformer : Elrevia.Together.ModelBasics.BasicPerformers.BasicLinkPerformer
    {
        protected override string GetSource(Element link)
        {
            MSElement storedElem = MessageStorageAccess.Storage.getByUIN(link.getUniqueName().getUin());
            if (storedElem != null)
            {
                return storedElem.getSource();
            }
            return null;
        }
        protected override string GetDestination(Element link)
        {
            MSElement storedElem = MessageStorageAccess.Storage.getByUIN(link.getUniqueName().getUin());
            if (storedElem != null)
            {
                return storedElem.getDestination();
            }
            return null;
        }
        /// <summary>
        /// Returning false for every request keeps a return's endpoints fixed to what the message
        /// storage records.
        /// </summary>
        protected override bool CanSetParticipants(Entity link, Entity newSource, Entity newDest)
        {
            return false;
        }
    }
}
