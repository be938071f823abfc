/*
 * Describes a link satellite by property name, a provider for its value, an integer position
 * prescription and a read-only flag.
 */
namespace Elrevia.Together.Diagram.Basics.Diagram
{
    public interface ILinkSatelliteViewmapDescriptor
    {
        string PropertyName { get; }
        ISatellitePropertyProvider SatellitePropertyProvider { get; }
        int PositionPrescription { get; }
        bool ReadOnly { get; }
    }
}
