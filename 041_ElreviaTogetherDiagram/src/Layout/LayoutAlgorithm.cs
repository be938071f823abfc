/*
 * String identifiers of layout algorithms; the constant named TOGETHER carries the value "legacy",
 * not its own name.
 */
namespace Elrevia.Together.Diagram.Layout
{
    public struct LayoutAlgorithm
    {
        public const string TOGETHER = "legacy";
        
        public const string SUGIYAMA = "sugiyama";

        public const string ORTOGONAL = "orthogonal";
                
        public const string SPRING_EMBEDDER = "spring_embedder"; 

        public const string TREE = "tree";
    }
}
