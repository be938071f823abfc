/*
 * Collects diagnostic output for the XMI exchange: a developer log, a timing log and the IDE
 * output pane. Each log is enabled only when its flag path exists on disk. init opens the streams,
 * the print methods write to whichever are open and do nothing otherwise, and finish closes them
 * and drops the pane so later calls become no-ops. Errors go to the log, and user-facing ones also
 * go to the pane.
 */
using System;

using Elrevia.Together.OpenAPI3.Model.Elements;

using Elrevia.Together.OpenAPI3.IDECore.Output;
using System.IO;
using Elrevia.Together.OpenAPI3.IDECore;

namespace Elrevia.Together.XMIExchange.util
{
    public class Diagnostic
    {

        /** Flag file is used to show if we are in developer environment.*/
        private const String developerFlagFile = @"c:\test\xmi.debug";

        /** Flag file shows if need to profile exchange*/
        private const String timeFlagFile = @"c:\test\xmi.time";

        public static IIdeOutputPane outPane;
        private static StreamWriter ourOut;
        private static StreamWriter ourTimeOut;

        public static bool isDeveloperEnvironment()
        {
            bool answer = false;
            //we are using flag file to check if programmer is working over code
            FileInfo devFlgFile = new FileInfo(developerFlagFile);

            // Either a file or a directory at the flag path turns developer logging on.
            bool exists1 = File.Exists(devFlgFile.FullName) || Directory.Exists(devFlgFile.FullName);
            if (devFlgFile != null)
            {
                if (exists1)
                {
                    answer = true;
                }
            }
            return answer;
        }

        public static bool isTimeCounting()
        {
            //we are using flag file to check if profiling is requested
            bool answer = false;
            FileInfo devFlgFile = new FileInfo(timeFlagFile);

            bool exists = File.Exists(devFlgFile.FullName) || Directory.Exists(devFlgFile.FullName);
            if (devFlgFile != null)
            {
                if (exists)
                {
                    answer = true;
                }
            }
            return answer;
        }

        /// <summary>
        /// Creates, shows, focuses and clears a new output pane. Any failure is swallowed; if the
        /// pane could not be added, outPane keeps its previous value.
        /// </summary>
        public static void initPane(String paneTitle)
        {
            try
            {
                outPane = IdeCoreAccess.IdeOutput.Add(paneTitle);
                IdeCoreAccess.IdeOutput.Visible = true;
                outPane.Activate();
                outPane.Clear();
            }
            catch (Exception)
            {
            }
        }

        public static void init(String log)
        {
            if (isDeveloperEnvironment())
            {
                try
                {
                    // FileMode.Create truncates an existing log. If opening fails, the exception
                    // is swallowed and ourOut keeps its previous value.
                    ourOut = new StreamWriter(new FileStream(log, FileMode.Create));
                }
                catch (IOException)
                {
                }
            }
            else
            {
                ourOut = null;
            }

            if (isTimeCounting())
            {
                try
                {
                    // Timing lines are appended to the time flag file itself, so it grows across
                    // runs.
                    ourTimeOut = new StreamWriter(new FileStream(timeFlagFile, FileMode.Append));
                }
                catch (IOException)
                {
                }
            }
            else
            {
                ourTimeOut = null;
            }
        }

        public static void print(String message)
        {
            if (ourOut != null) {
                ourOut.WriteLine(message);
            }
        }

        public static void printTimeLog(String message)
        {
            if (ourTimeOut != null) {
                ourTimeOut.WriteLine(message);
            }
        }

        public static void printError(Exception exc)
        {
            // XMIException messages are treated as user-facing and also reach the output pane;
            // other exceptions are written to the developer log only.
            if (exc is XMIException)
            {
                printError(exc.Message, null, null);
                return;
            }

            String message = exc.Message;

            if (message == null || message.Length == 0) return;
            print(message);
        }

        public static void printError(String message, UniqueName modelUin, UniqueName uin)
        {
            if (message == null || message.Length == 0) return;
            print(message);
            if (outPane != null)
            {
                outPane.OutputText(message, true);
            }
        }

        public static void printMessage(String key, String val1)
        {
            // Nothing is shown when no pane is open or the key is empty. The message text comes
            // from the formatted message resource for the key.
            if (key == null || key.Length == 0  || outPane == null) return;
            String message = XMIInterchangeMessages.getFormattedString(key, val1);
            outPane.OutputText(message);
        }

        /// <summary>
        /// Must be called after init to flush and close the log files. Setting the writers to null
        /// makes a second call a no-op.
        /// </summary>
        public static void finish()
        {
            if (ourOut != null)
            {
                ourOut.Close();
                ourOut = null;
            }
            if (ourTimeOut != null)
            {
                ourTimeOut.Close();
                ourTimeOut = null;
            }
            outPane = null;
        }

    }
}
