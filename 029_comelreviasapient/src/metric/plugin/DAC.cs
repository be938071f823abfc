/*
 * Counts the distinct classes used as field types of a class, leaving out its own ancestors and
 * classes whose package is named java.lang or System.
 */
using Elrevia.Together.InternalAPI.Util;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
    public class DAC : ClassMetric
    {
        public DAC()
        {
        }

        public override void measure(AptClass type, IMetricResult result)
        {
            Hashset classes = new Hashset();
            AptVariable[] fields = type.Fields;
            for (int i = 0; i < fields.Length; i++)
            {
                AptClass referenced = fields[i].getType().ReferencedClass;
                // Fields with no referenced class are skipped, and the Hashset keeps two fields of
                // the same class from counting twice.
                if (referenced != null && !type.isDerivedFrom(referenced) && !isLangClass(referenced))
                {
                    classes.Add(referenced);
                }
            }
            result.setValue(classes.Count);
        }

        private static bool isLangClass(AptClass cls)
        {
            return cls.getPackage().QualifiedName.Equals("java.lang") || cls.getPackage().QualifiedName.Equals("System");
        }
    }
}
