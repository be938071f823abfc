/*
 * Adds an element, or moves or copies the object into another container.
 */
namespace Elrevia.SCI
{

    /// <summary>
    /// A SciTransferable Object.
    /// </summary>
    public interface SciTransferable
    {
        void AddElement(SciElement element);

        void MoveTo(SciContainer container);

        void CopyTo(SciContainer container);
    }

}
