using com.elrevia.sapient.apt;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{

    public class WOC : NAM
    {
        /// <summary>
        /// Set the value to the number of public methods minus the base measure,
        /// and the second value to the number of public fields and public methods.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="result"></param>
        public override void measure(AptClass type,IMetricResult result)
        {
            base.measure(type,result);
            // Starts negative so the first value is public methods minus the base measure.
            int value = -result.getValue();
            int fields = 0;
            AptVariable[] flds = type.Fields;
			var fldsLength = flds.Length;
			for (int j = 0;j < fldsLength;j++)
            {
                if (flds[j].Public)
                {
                    fields++;
                }
            }

            AptMethod[] methods = type.Methods;
            var methodsLength = methods.Length;
            for (int i = 0;i < methodsLength;i++)
            {
                if( methods[i].Public )
                {
                    // Public methods add to both values; public fields only to the second.
                    fields++;
                    value++;
                }
            }
            // The second value counts public fields and public methods together.
            result.setValue(value,fields);
        }
    }
}
