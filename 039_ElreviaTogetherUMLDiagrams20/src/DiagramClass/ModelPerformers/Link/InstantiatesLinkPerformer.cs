/*
 * When an instantiates link is re-pointed, moves the matching "@classifier" entry on the parent's
 * store element from the old destination's qualified name to the new one. Both the link and its
 * parent need store elements, or the change is refused. The entry changes only when the base
 * re-linking succeeds and both the old and the new destination exist.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.ModelBasics.DesignPerformers;

namespace Elrevia.Together.UMLDiagrams20.DiagramClass.ModelPerformers.Link
{
	/// <summary>
	/// Invoked when new target element is set to this link.
	/// </summary>
	internal class InstantiatesLinkPerformer : DMLinkPerformer
	{
        /// <summary>
        /// Creates an instance of this class.
        /// </summary>
		public InstantiatesLinkPerformer ()
		{
		}

        /// <summary>
        /// See DMLinkPerformer.
        /// </summary>
		protected override bool SetParticipants (Entity link, Entity newSource, Entity newDestination)
		{
			// A missing store element for the link or for its parent refuses the change before the
			// base runs.
			IDSElement dsElemLink = (IDSElement)DMPerformerUtil.FindDSElement (link);
			if(dsElemLink == null)
				return false;

			IDSElement dsElemParent = DMPerformerUtil.FindDSElement(link.getParent());
			if(dsElemParent == null)
				return false;
			// The old destination is kept before the base call so that its qualified name can
			// still be matched after re-linking.
			Entity oldDestination = link.Destination as Entity;
    
            bool retVal = base.SetParticipants (link, newSource, newDestination);
            
            // If the base fails or either destination is null, the "@classifier" entries are left
            // as they are.
            if ( retVal && oldDestination != null && newDestination != null)
            {
                string target = oldDestination.getPropertyValue("$qualified_name");
                foreach(IDSProperty sProperty in dsElemParent.GetProperties("@classifier"))
                {
                    if(sProperty.Value == target)
                    {
                        // Only the first entry equal to the old name is cleared, and it is set to
                        // null rather than removed.
                        sProperty.Value = null;
                        break;
                    }
                }

                target = newDestination.getPropertyValue("$qualified_name");
                // The new name is added as a new entry; the cleared entry is not reused.
                dsElemParent.addProperty("@classifier", target);
            }
            return retVal;
        }
    }
}
