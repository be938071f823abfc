/*
 * String constants naming the text field and text area in-place editor types.
 */
namespace Elrevia.Together.DrawingSurface
{
    public struct InplaceType
    {
        public const string TEXT_FIELD = "TextField";
        public const string TEXT_AREA = "TextArea";

    }
}
