using Elrevia.Together.DesignModel.DSModel;

namespace Elrevia.Together.ModelBasics.DesignPerformers
{
    using Elrevia.Together.OpenAPI3.Model.Elements;
    using Elrevia.Together.OpenAPI3.Model.Extension.Cache;
    using Elrevia.Together.OpenAPI3.Model.Extension.Performers;

    /// <summary>
    /// Provides move performer for reference elements.
    /// </summary>
    public class ReferenceMovePerformer : IPerformer
    {
        /// <summary>
        /// Executes given action with given parameters.
        /// </summary>
        /// <param name="nAction">Action.</param>
        /// <param name="data">Action parameters.</param>
        /// <returns>Result of the action execution.</returns>
        public virtual object Perform(PerformerAction nAction, params object[] data)
        {
            // Any action other than MOVE returns false.
            object result = false;
            switch (nAction)
            {
                case PerformerAction.ACTION_MOVE:
                    Reference linkRef   = data[0] as Reference;
                    Reference parentRef = data[1] as Reference;
                    result              = this.Move(linkRef, parentRef);
                    break;
            }
            return result;
        }

        /// <summary>Move element.</summary>
        /// <param name="linkRef">Where element to move.</param>
        /// <param name="parentRef">Where to move.</param>
        /// <returns>True if succeded otherwise false.</returns>
        protected virtual bool Move(Reference linkRef, Reference parentRef)
        {
            IDSElement dsRef  = DesignModelAccess.Model.FindById(linkRef.getUniqueName().getID());
            if (dsRef == null)
            {
                return false;
            }

            IDSElement dsPr  = DesignModelAccess.Model.FindById(parentRef.getUniqueName().getID());
            if (dsPr == null)
            {
                return false;
            }

            Entity entity = linkRef.getEntity();
            if (entity == null)
            {
                return false;
            }

             // The element is moved using the Uin of the referenced entity, not the Uin of the
             // reference itself.
             DSUtils.Move.MoveElement(dsRef, dsPr, entity.getUniqueName().getUin());

            //HACK: - we must clear IS_IMPORTED_MODEL properties cache - it's not real property. Tought do with entity because it is created during DS restoring.
            ((PropertyCache)linkRef).ClearPropertyCache("$imported", true);
            
            return true;
        }
    }
}
