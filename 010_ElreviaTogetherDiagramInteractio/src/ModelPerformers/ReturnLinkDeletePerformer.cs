/*
 * Deletes a return link and, when the deletion succeeds, turns off the "@ReturnArrow" flag of the
 * call message preceding the link's source. The call message is looked up before base.Delete runs.
 * The flag is only touched when it reads exactly "True", and a VetoException leaves it set.
 */
using Elrevia.Together.DiagramInteraction.Util;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using System;
namespace Elrevia.Together.DiagramInteraction.ModelPerformers
{
    /// <summary>
    /// Delete ReturnLink
    /// </summary>
    public class ReturnLinkDeletePerformer : DMDeletePerformer
    {
        #region Delete
        protected override bool Delete(Entity entity)
        {
            Entity messageCreate = (entity as Link).Source as Entity;
            Entity callLink = InteractionModelUtil.GetPredecessorMessage(messageCreate);
            bool deleted = base.Delete(entity);
            if (deleted)
            {
                bool returnArrow = bool.TrueString.Equals(callLink.getPropertyValue("@ReturnArrow"));
                if (returnArrow)
                {
                    try
                    {
                        callLink.setPropertyValue("@ReturnArrow", bool.FalseString);
                    }
                    catch (VetoException)
                    { }
                }
            }
            return deleted;
        }
        #endregion //Delete
        
    }
}
