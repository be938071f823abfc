/*
 * Integer codes for the six slots where a link label can sit: start, centre or end, each above or
 * below the line, plus INVALID_POSITION (-1) for none.
 */
namespace Elrevia.Together.DrawingSurface.Shapes.Link
{
    public class LinkLabelPosition
    {
        public const int ST_POSITION = 0; //start-top
        public const int SB_POSITION = 1; //start-bottom
        public const int CT_POSITION = 2; //center-top
        public const int CB_POSITION = 3; //center-bottom
        public const int ET_POSITION = 4; //end-top
        public const int EB_POSITION = 5; //end-bottom
        public const int INVALID_POSITION = -1;
    }
}
