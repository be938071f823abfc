namespace Elrevia.SCI
{
    /// <summary>
    /// Paste without a placement: the object goes after the anchor (at the end when there is none).
    /// </summary>
    public static class SciContainerExtensions
    {
        public static SciObject Paste(this SciContainer container, SciObject obj, SciObject anchor)
        {
            return container.Paste(obj, anchor, false);
        }

        public static bool CanPaste(this SciContainer container, SciObject obj, SciObject anchor)
        {
            return container.CanPaste(obj, anchor, false);
        }
    }
}
