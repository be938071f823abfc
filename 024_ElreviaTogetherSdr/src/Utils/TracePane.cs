/*
 * Writes trace lines to a separate output pane created on the first traced line, but only while
 * the static isTraceEnabled flag, false by default, is set; otherwise calls do nothing.
 */
using Elrevia.Together.OpenAPI3.IDECore;
using Elrevia.Together.OpenAPI3.IDECore.Output;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.Sdr.Utils
{
    internal class TracePane {
        static private IIdeOutputPane output;
        static private bool isTraceEnabled = false;

        internal static void say(string s) {
            if (isTraceEnabled)
            {
                if (output == null)
                    output = IdeCoreAccess.IdeOutput.Add("GSD - trace");
                output.OutputText(s, true);
                IdeCoreAccess.IdeOutput.Visible = true;
            }
        }
    }
}
