/*
 * Node shape that adds a readable and writable text string.
 */
namespace Elrevia.Together.DrawingSurface.Shapes.Node
{
    public interface ITextShape : INodeShape
    {
        string Text
        {
            get;
            set;
        }

    }
}
