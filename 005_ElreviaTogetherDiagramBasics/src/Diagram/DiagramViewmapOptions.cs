/*
 * Holds the name of one viewmap option, NoHyperlinksToShow, as a string constant.
 */
namespace Elrevia.Together.Diagram.Basics.Diagram {
    public struct DiagramViewmapOptions {
        public const string NO_HYPERLINKS_TO_SHOW = "NoHyperlinksToShow";
    }
}
