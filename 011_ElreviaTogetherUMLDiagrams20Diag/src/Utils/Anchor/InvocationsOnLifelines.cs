using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils.Anchor
{
    /// <summary>
    /// Interface providing method for finding an Invocation
    /// based on the lifeline. There are three classes
    /// implementing this interface: SendInvocationsOnLifelines,
    /// FindSendInvocationsOnLifelines and ReceiveInvocationsOnLifelines.
    /// </summary>
    /// <seealso cref="FindSendInvocationsOnLifelines"/>
    /// <seealso cref="SendInvocationsOnLifelines"/>
    /// <seealso cref="ReceiveInvocationsOnLifelines"/>
    public interface InvocationsOnLifelines
    {
        /// <summary>
        /// Returns the Invocation for the given entity.
        /// Each lifeline should have an Invocation for the supported
        /// types of anchors. If there is no such invocation
        /// in the model, it is considered that its sequence number is infinity.
        /// And because there are more than one infinity entries
        /// it is come across some problems.
        /// In order to solve this 'infinities problem'
        /// it is created such classes for storing additionally some
        /// information related to the lifelines for example each
        /// lifeline is associated with an infinity,
        /// it is not associated with an invocation,
        /// it has a move operation.
        /// </summary>
        /// <param name="lifeLineEntity">The Invocation for
        /// the given lifeline</param>
        /// <returns>the Invocation between the two given lifelines</returns>
        Entity getInvocation(Entity lifeLineEntity);
    }
}
