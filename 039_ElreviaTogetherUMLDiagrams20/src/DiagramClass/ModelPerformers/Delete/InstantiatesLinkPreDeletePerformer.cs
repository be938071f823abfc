/*
 * Before an instantiates link is deleted, clears the "@classifier" entry that matches the link's
 * destination on the store element of the link's parent. This undoes the entry that the
 * post-create performer adds.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.ModelBasics.DesignPerformers;

namespace Elrevia.Together.UMLDiagrams20.DiagramClass.ModelPerformers.Delete
{
    /// <summary>
    /// Invoked before an instantiates link is deleted.
    /// </summary>
    internal class InstantiatesLinkPreDeletePerformer : BasicPreDeletePerformer
    {
        /// <summary>
        /// Creates an instance of this class.
        /// </summary>
        public InstantiatesLinkPreDeletePerformer ()
        {
        }

        /// <summary>
        /// See BasicPreDeletePerformer.
        /// </summary>
        protected override void PreDelete (Entity link)
        {
            Element parent = link.getParent();
			IDSElement dsElemParent = DMPerformerUtil.FindDSElement(parent);
			// If the parent has no store element, there is nothing to clear.
			if(dsElemParent == null)
				return;
				
			// Entries hold the destination's qualified name, so this value is used to find the
			// entry to clear.
			string target = link.Destination.getPropertyValue("$qualified_name");		
			foreach(IDSProperty property in dsElemParent.GetProperties("@classifier"))
			{
				// Only the first matching entry is cleared. Its value is set to null; the entry
				// itself is not removed.
				if(property.Value == target)
				{
					property.Value = null;
					break;
				}
			}
        }
    }
}
