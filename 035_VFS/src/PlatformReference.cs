/*
 * A named link from the Source project to the Destination project, as listed in
 * PlatformProject.References.
 */
namespace VFS
{
    public interface PlatformReference
    {
        string Name { get; }
        PlatformProject Source { get; }
        PlatformProject Destination { get; }
    }
}
