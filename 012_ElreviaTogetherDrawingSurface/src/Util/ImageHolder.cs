/*
 * Read-only access to an image together with an associated path string.
 */
using System.Drawing;


namespace Elrevia.Together.DrawingSurface.Util
{
    public interface ImageHolder
    {
        Image Image
        {
            get;
        }

        string Path
        {
            get;
        }
    }
}
