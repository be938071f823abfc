/*
 * Measures inheritance depth by walking first superclasses upward until none is left or a class
 * repeats.
 */
using Elrevia.Together.InternalAPI.Util;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
    public class DOIH : ClassMetric
    {
        public DOIH()
        {
        }

        public override void measure(AptClass type, IMetricResult result)
        {
            int depth = 0;
            Hashset visited = new Hashset();
            visited.Add(type);
            AptClass[] supers = type.getSuperClass();
            // Example: C extends B extends A, A having no superclass, yields 2; only the first
            // entry of each getSuperClass array is followed, and the visited set ends cycles.
            type = supers.Length > 0 ? supers[0] : null;
            while (type != null)
            {
                depth++;
                supers = type.getSuperClass();
                type = supers.Length > 0 ? supers[0] : null;
                if (type == null || visited.Contains(type))
                {
                    break;
                }
                visited.Add(type);
            }
            result.setValue(depth);
        }
    }
}
