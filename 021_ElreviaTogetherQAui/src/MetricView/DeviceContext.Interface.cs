/*
 * Named drawing target with a size, flags saying whether its width and height may be set, and a
 * paint method taking Graphics and options.
 */
namespace Elrevia.Together.QAui.MetricView
{
    using Elrevia.Together.DrawingSurface;
    using System.Drawing;

    internal interface DeviceContext
    {
        string Name { get; }
        Size Size { get; }
        bool CanSetWidth { get; }
        bool CanSetHeight { get; }
        void paint(Graphics g, PaintOptions dpo);
    }
}
