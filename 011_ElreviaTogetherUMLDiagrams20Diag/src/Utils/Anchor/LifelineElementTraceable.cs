using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical.Input;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils.Anchor
{
    /// <summary>
    /// Represents date that comes from LifeLineElement
    /// but with additionally information for
    /// easier movement along the lifeline,
    /// being a replacement of LifeLineElement.
    /// It extends the LifeLineElement interface.
    /// Previously this was a wrapper of LifeLineElement,
    /// but now is just an interface. Previously there were
    /// two classes implementing this interface - FamilyElement
    /// and  UnrelatedElement, but both are merged into
    /// LifelineElementTraceable class.
    /// This interface has been created since it has
    /// been proved to be more efficient with it
    /// than the usage of IDs of entities - for optimization.
    /// Each LifelineElementTraceable hold additional
    /// references to elements located before and after the element
    /// associated with it.
    /// <p> This interface is used in lifeline traversal of both
    /// two lifelines and whole diagram.
    /// For traversal of complete doagram it should be used
    /// LifelinesElementsMerger which holds anchors from all
    /// lifelines. </p>
    /// <seealso cref="Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical.LifelinesElementsMerger"/>
    ///
    /// </summary>
    public interface LifelineElementTraceable : LifeLineElement
    {
        /// <summary>
        /// Returns the entity located after this element on the lifeline, which spares callers a
        /// lookup by entity ID when moving along it.
        /// </summary>
        Entity getEntityAfterElement();
        /// <summary>
        /// The number gives the element's position in the traversal order, so comparing two numbers
        /// tells which element lies earlier.
        /// </summary>
        int getNumber();
        /// <returns>previous element with counter in LifelineElementsTraceable
        /// for the given lifeline</returns>
        LifelineElementTraceable getPreviousElement();
        /// <returns>next element with counter in LifelineElementsTraceable
        /// for the given lifeline</returns>
        LifelineElementTraceable getNextElement();
        /// <summary>
        /// Each element can stand for either the top or the bottom end of an entity, so one entity
        /// may appear twice in the ordered sequence; this flag tells the two apart.
        /// </summary>
        bool isTopNotBottom();
    }
}
