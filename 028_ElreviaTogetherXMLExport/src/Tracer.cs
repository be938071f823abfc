/*
 * Thin logging wrapper in which every method forwards to the global log under the XmlExport
 * category, either tagging the message Info, Warning or Logic error, or passing an exception
 * whole.
 */
using System;

namespace Elrevia.Together.XMLExport
{
    public class Tracer
    {
        public const String XML_EXPORT = "XmlExport";

        /// <summary>
        /// Empty, so calling it has no effect before any logging.
        /// </summary>
        public static void init()
        {
        }

        public static void info(String msg, Object sender)
        {   
            // All three text methods pass the same level 5; only the label differs.
            Elrevia.Together.InternalAPI.Diagnostics.GlobalLog.Instance.Trace(5, "Info", XML_EXPORT, sender, msg);
        }

        public static void warning(String msg, Object sender)
        {
            Elrevia.Together.InternalAPI.Diagnostics.GlobalLog.Instance.Trace(5, "Warning", XML_EXPORT, sender, msg);
        }

        public static void error(String msg, Object sender)
        {
            Elrevia.Together.InternalAPI.Diagnostics.GlobalLog.Instance.Trace(5, "Logic error", XML_EXPORT, sender, msg);
        }

        public static void error(Exception e, Object sender)
        {
            Elrevia.Together.InternalAPI.Diagnostics.GlobalLog.Instance.TraceException(XML_EXPORT, sender, e);
        }
    }
}
