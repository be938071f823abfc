/*
 * Holds the lower-case action words for statements, one for each of the nine
 * TempletStatementAction values.
 */
namespace Elrevia.Together.DesignPatterns.InternalAPI.Templet
{
    internal static class TempletActionName
    {
        internal const string ACTION_LET           = "let";

        /// <summary>
        /// The block actions come in pairs: foreach closes with endforeach, and ifdef closes with
        /// endifdef.
        /// </summary>
        internal const string ACTION_FOREACH       = "foreach";
        internal const string ACTION_ENDFOREACH    = "endforeach";

        internal const string ACTION_IFDEF         = "ifdef";
        internal const string ACTION_ENDIFDEF      = "endifdef";

        internal const string ACTION_CREATE        = "create";
        internal const string ACTION_MODIFY        = "modify";
        internal const string ACTION_CREATEDEEPSOURCE = "createdeepsource";

        internal const string ACTION_CALL          = "call";
    }
}
