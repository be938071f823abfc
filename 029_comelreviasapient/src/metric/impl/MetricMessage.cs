/*
 * Pairs message text with a metric result, exposed read-only through Result and fixed at
 * construction.
 */
namespace com.elrevia.sapient.metric.impl
{
    public class MetricMessage : core.Message, core.metric.IMetricMessage
    {
        private core.metric.IMetricResult result;
        public core.metric.IMetricResult Result { get => result; }

        /// <summary>
        /// Every instance passes 0 as the base's first argument.
        /// </summary>
        public MetricMessage(string message, core.metric.IMetricResult result) : base(0, message)
        {
            this.result = result;
        }
    }
}
