/*
 * String keys for the area a gradient applies to: the whole shape, the caption, or the caption
 * with compartments.
 */
namespace Elrevia.Together.Diagram
{
    public struct GradientArea
    {
        public const string WHOLE_SHAPE = "WholeShape";

        public const string CAPTION = "Caption";

        public const string CAPTION_COMPARTMENTS = "CaptionAndCompartments";
    }
}
