/*
 * Returns the string value of a named property for a given diagram element.
 */
namespace Elrevia.Together.Diagram.Basics.Diagram
{
    public interface ISatellitePropertyProvider
    {
        string GetValue(IDiagramElement diagel, string propertyName);
    }
}
