/*
 * Exposes three mutable public static strings of the form "Sapient.*Names"; nothing here reads
 * them.
 */
using System;

namespace Sapient
{
	public class ResourceConstants
	{
		public static String AUDIT_NAMES = "Sapient.AuditNames";

		public static String DETECT_NAMES = "Sapient.DetectNames";

		public static String METRIC_NAMES = "Sapient.MetricNames";

		public ResourceConstants()
		{
		}
	}
}
