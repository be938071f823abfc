/*
 * Lets a diagram shape report its logic block model id and manage child shapes.
 */
using Elrevia.Together.Diagram;

namespace Branetec.Studio.LBVis
{
    public interface ILBElement : IDElement
    {
        int ModelId { get; }
        void addChildElement(IDElement child);
        void removeChildElement(IDElement child);
    }
}
