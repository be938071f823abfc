/*
 * Routes diagnostic text to two panes and keeps one shared static switch. Errors go to the output
 * pane unconditionally, and warnings go there only while ShowFullDiagnostic is true. Traces,
 * including object and message creation traces, go to the trace pane, which itself prints only
 * when its own flag is on.
 */
using System;

using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.SCI;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.SDA;
using Elrevia.Together.OpenAPI3.SDA.Events;
using Elrevia.Together.OpenAPI3;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.Sdr.Utils {
    /// <summary>
    /// This class encapsulates common diagnostic methods.
    /// </summary>
    internal class Diagnostic {
        static private bool showFullDiagnostic;

        internal static void printError(string msg) {
            OutputPane.say(msg);
        }

        /// <summary>
        /// The target is not used, so this behaves exactly like the one-argument overload.
        /// </summary>
        internal static void printWarning(string msg, SciObject target) {
            printWarning(msg);
        }

        internal static void printWarning(string msg) {
            if (ShowFullDiagnostic)
                OutputPane.say(msg);
        }

        internal static void printTrace(string msg) {
            TracePane.say("--> " + msg);
        }

        /// <summary>
        /// Prints the message, then each parameter on its own indented line through ToString, so
        /// param and its elements must be non-null.
        /// </summary>
        internal static void printTrace(string msg, Object[] param) {
            TracePane.say("--> " + msg);
            foreach (Object p in param)
                TracePane.say("    " + p.ToString());
        }

        internal static void printCreationTrace(SdaObject obj) {
            TracePane.say("+++ New Object " + obj.Name);
        }

        internal static void printCreationTrace(SdaMessage msg) {
            TracePane.say("+++ New Message " + msg.OperationName + " on " + msg.DestinationObject.Name);
        }

        private static void printTrace2(string msg) {
            TracePane.say("      "+msg);
        }

        internal static bool ShowFullDiagnostic {
            get {
                return showFullDiagnostic;
            }

            set {
                showFullDiagnostic = value;
            }
        }
    }
}
