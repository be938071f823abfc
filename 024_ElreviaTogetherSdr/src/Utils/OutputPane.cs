/*
 * Writes messages to one output pane that is created lazily with a localized title and reused
 * afterwards, and shows the IDE output window on each write. sayReferenced prefixes a message with
 * the file, line and column of a source object.
 */
using Elrevia.Together.OpenAPI3.IDECore;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.IDECore.Output;

using Elrevia.SCI;

namespace Elrevia.Together.Sdr.Utils {
    internal class OutputPane {
        static private IIdeOutputPane _output;

        static private IIdeOutputPane output{
            get {
                if (_output == null)
                {
                    _output = IdeCoreAccess.IdeOutput.Add(ResourceGate.loadString("$outputPaneTitle"));
                }
                return OutputPane._output;
            }
        }

        internal static void say(string s) {
            output.OutputText(s, true);
            IdeCoreAccess.IdeOutput.Visible = true;
        }        

        internal static void sayReferenced(SciObject obj, string msg) {
            SciFile fil = obj.ContainingFile;
            if (fil != null) {
                string src = fil.GetText();
                int lineno = 1;
                int col = 0;
                int actoff = 0;
                foreach (string line in src.Split('\n')) {
                    int newOff = actoff + line.Length + 1;
                    if (newOff > obj.Positions.StartOffset) {
                        col = obj.Positions.StartOffset - actoff;
                        break;
                    }
                    actoff = newOff;
                    lineno++;
                }
                msg = fil.QualifiedName + "(" + lineno + "," + col + "): " + msg + " " + obj.GetText();
            }
            output.OutputText(msg, true);
            IdeCoreAccess.IdeOutput.Visible = true;
        }
    }
}
