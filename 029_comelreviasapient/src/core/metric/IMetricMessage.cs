/*
 * A log message that also carries the metric result it reports.
 */
namespace com.elrevia.sapient.core.metric
{
	public interface IMetricMessage : IMessage
	{
		IMetricResult Result { get; }
	}
}
