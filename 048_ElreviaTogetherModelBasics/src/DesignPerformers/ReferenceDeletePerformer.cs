    using Elrevia.Together.DesignModel.DSModel;

namespace Elrevia.Together.ModelBasics.DesignPerformers
{
    using Elrevia.Together.OpenAPI3.Model.Elements;
    using Elrevia.Together.OpenAPI3.Model.Extension.Performers;

    /// <summary>
    /// Provides delete performer for design model reference elements.
    /// </summary>
    public class ReferenceDeletePerformer : IPerformer
    {
        /// <summary>
        /// Executes given action with given parameters.
        /// </summary>
        /// <param name="nAction">Action.</param>
        /// <param name="data">Action parameters.</param>
        /// <returns>Result of the action execution.</returns>
        public virtual object Perform(PerformerAction nAction, params object[] data)
        {
            // Any action other than DELETE returns false.
            object result = false;
            switch (nAction)
            {
                case PerformerAction.ACTION_DELETE:
                    Reference reference     = data[0] as Reference;
                    ReferenceCollection rc  = data[1] as ReferenceCollection;
                    result = this.Delete(reference, rc);                    
                    break;
            }
            return result;
        }

        /// <summary>
        /// Delete reference.
        /// </summary>
        /// <param name="reference">Reference.</param>
        /// <param name="refCollection">Reference collection.</param>
        /// <returns>True if succeeded otherwise false.</returns>
        protected virtual bool Delete(Reference reference, ReferenceCollection refCollection)
        {
            IDSElement dsreference = DMPerformerUtil.FindDSElement(reference);
            Reference end = ((Link)reference).Destination as Reference;
            if (dsreference != null && end != null && DMPerformerUtil.FindDSElement(end) == null && !reference.getEntity().isDeleted()
                && end.getEntity() != ((Link)reference.getEntity()).Destination)
            {
                // A link that lives on and now ends at another element, on a diagram read again
                // that no longer holds the reference it ended at (a rename's Undo or Redo puts back
                // the file; an association's uin names only its field, so its class made anew is
                // its new end): the model drops the link's reference while the new end has none
                // yet (018 ReferenceCollectionImpl.updateLinkReferenceParticipants). Unbound, not
                // deleted, it is the one the model's next reference to the link takes
                // (ReferenceCreatePerformer.Create), with its anchors and bends.
                dsreference.Id = -1;
                return true;
            }
            if (dsreference != null)
            {
                // Only the design element is deleted here; the outcome of Delete() is returned as
                // the result.
                return dsreference.Delete();
            }
            // A reference that has no design element has nothing left to delete (ReferenceCreatePerformer.Create
            // deletes the one whose look it gives to the link's new reference), so the delete succeeds.
            return true;
        }
    }
}
