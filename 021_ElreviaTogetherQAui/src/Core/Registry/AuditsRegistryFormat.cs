/*
 * Constant names for the sapient settings: the root file name, a relative file path for each of
 * the audit, metric and detect kinds, and setting keys such as enabled, severity, language and
 * use-dataflow.
 */
namespace Elrevia.Together.QAui.Core.Registry
{
    internal struct AuditsRegistryFormat
    {
        internal const string SAPIENT = "sapient";
        internal const string FILENAME = "sapient.xml";
        internal const string AUDIT = "audit";
        /// <summary>
        /// Each kind path joins the kind name and FILENAME with a backslash, so it is relative to
        /// some base folder.
        /// </summary>
        internal const string AUDIT_FILENAME = @"audit\sapient.xml";
        internal const string METRIC = "metric";
        internal const string METRIC_FILENAME = @"metric\sapient.xml";
        internal const string DETECT = "detect";
        internal const string DETECT_FILENAME = @"detect\sapient.xml";
        internal const string ENABLED = "enabled";
        internal const string SEVERITY = "severity";
        internal const string LANGUAGE = "language";
        internal const string DATAFLOW = "use-dataflow";
        internal const string FILTER_OUT = "filter-out";
        internal const string MESSAGE_OUT = "message-out";
    }
}
