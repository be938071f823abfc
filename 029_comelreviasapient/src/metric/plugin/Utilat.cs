/*
 * Holds one static helper that gathers every transitive descendant of a class into a set the
 * caller supplies.
 */
using com.elrevia.sapient.apt;
using Hashset = Elrevia.Together.InternalAPI.Util.Hashset;

namespace com.elrevia.sapient.metric.plugin
{

    public class Utilat
    {
        private Utilat()
        {
        }

        public static void computeSubtypeClosure(Hashset set, AptClass type)
        {
            AptClass[] desc = type.Descendants;
            var desc_length = desc.Length;
            for (int j = 0; j < desc_length; j++)
            {
                AptClass d = desc[j];
                // Checking membership first skips classes already reached by another path. The
                // starting type itself is never added.
                if (set.Contains(d) == false)
                {
                    set.Add(d);
                    computeSubtypeClosure(set, d);
                }
            }
        }
    }
}
