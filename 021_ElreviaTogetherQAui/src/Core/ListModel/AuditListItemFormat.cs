/*
 * Constant keys for an audit list item: the node name "audit" and the names of its fields, such as
 * message, severity, line and the start and end offsets.
 */
namespace Elrevia.Together.QAui.Core.ListModel
{
    internal struct AuditListItemFormat
    {
        internal const string NODE_NAME = "audit";
        internal const string ID = "id";
        internal const string AUDIT_ID = "audit-id";
        internal const string INSPECTOR = "inspector";
        internal const string MESSAGE = "message";
        internal const string SEVERITY = "severity";
        internal const string RESOURCE = "resource";
        internal const string URL = "url";
        internal const string LINE = "line";
        internal const string LOCAL = "locale";
        /// <summary>
        /// The offset keys are the short strings "start" and "end", so matching goes by these
        /// values and not by the constant names.
        /// </summary>
        internal const string START_OFFSET = "start";
        internal const string END_OFFSET = "end";
    }
}
