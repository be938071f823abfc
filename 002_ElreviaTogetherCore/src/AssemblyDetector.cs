/*
 * Declares an empty public class in the core namespace.
 */
namespace Elrevia.Together.Core
{
    public class AssemblyDetector
    {
    }
}
