using com.elrevia.sapient.core.metric;
using com.elrevia.sapient.core.plugin.audit;

namespace com.elrevia.sapient.core.detect
{
	/**
	 * An audit message that carries the metric results it was detected from.
	 */
	public interface IDetectMessage : IAuditMessage, IMessage
	{
		/// <summary>
		/// The metric results this message was detected from; they are also stored under
		/// PROP_METRIC_RESULTS.
		/// </summary>
		IMetricResult[] Results { get; }

		/// <summary>
		/// Declared with new because IAuditMessage and IMessage both define getMessage, and this
		/// resolves the clash.
		/// </summary>
		new string getMessage();
		new string getMessage(bool isXML);
	}

	public struct IDetectMessage_Fields
	{
		public const string PROP_METRIC_RESULTS = "MetricResults";
	}
}
