/*
 * Opens a diagram for the selected model element. This #define has to come before every other
 * token in the file. Removing it makes the compiler drop every call to the Conditional debug
 * helpers below. Those helpers pass strings to the Win32 OutputDebugString only when the
 * "OpenDiagram:ModelView" trace switch is at the exact requested level. Apply only returns true;
 * PostApply resolves the subject to a diagram reference and asks the diagram manager to open it.
 */
#define STDDEBUG_OUTPUT

namespace Elrevia.Together.ModelView.Actions
{
    using System;
    using System.Diagnostics;
    using System.Runtime.InteropServices;
    using Elrevia.Together.InternalAPI.Diagnostics;
    using Elrevia.Together.InternalAPI.License;
    using Elrevia.Together.OpenAPI3.Actions;
    using Elrevia.Together.OpenAPI3.Actions.Utils;
    using Elrevia.Together.OpenAPI3.Diagram;
    using Elrevia.Together.OpenAPI3.Model.Elements;
    using Elrevia.Together.OpenAPI3.Model.Utils;

    internal class OpenDiagramAction : AbstractAction
    {
        /// <summary>
        /// The level is read from configuration by this switch name; when no value is configured it
        /// is Off, so nothing is written.
        /// </summary>
        private static TraceSwitch OutputDbgSwitch = new TraceSwitch("OpenDiagram:ModelView", "TraceSwitch #1");

        public OpenDiagramAction(AbstractAction.ActionInitializer initializer):
            base(initializer)
        {
        }

        /// <summary>
        /// Allowed to be Conditional because it returns void; without STDDEBUG_OUTPUT the calls
        /// compile away.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "OutputDebugString")]
        [Conditional("STDDEBUG_OUTPUT")]
        private static extern void OutputDebugString(string outputString);
        
        [Conditional("STDDEBUG_OUTPUT")]
        public static void OutputStdDebug(TraceLevel level, string outputString)
        {
            // Exact equality, not a threshold: a switch set to Verbose prints nothing requested at
            // Warning.
            if (OutputDbgSwitch.Level == level)
            {
                OutputDebugString(outputString);
            }
        }
        [Conditional("STDDEBUG_OUTPUT")]
        public static void OutputStdDebug(String outputString)
        {
            // The single-argument form prints only when the switch is exactly Info.
            if (OutputDbgSwitch.Level == TraceLevel.Info)
            {
                OutputDebugString(outputString);
            }
        }
                
        public override bool IsApplicable(IActionContext objContext)
        {
            bool isApplicable = false;

            // Standard applicability check
            if (base.IsApplicable(objContext))
            {
                // Example: on TOOLBAR_SELECTION with a ReferenceCollection subject this is false;
                // in the model view tree, or on that toolbar with any other subject, it is true.
                isApplicable = objContext.UseArea != ActionUseArea.TOOLBAR_SELECTION ||
                               !(objContext.Subject is ReferenceCollection);
            }

            return isApplicable;
        }

        public override bool CanApply(IActionContext context)
        {
            OutputStdDebug("OpenDiagramAction.CanApply #1");
            bool retVal = false;
            // The only condition: the license manager's answer for the subject's registration
            // class, whatever the subject turns out to be.
            if (LicenseManagerAccess.LicenseManager.IsDiagramAllowed(context.SubjectRegistrationClass))
            { 
                retVal = true;
            }
            OutputStdDebug("OpenDiagramAction.CanApply FINISHED");
            return retVal;
        }

        public override bool Apply(IActionContext context)
        {
            return true;
        }

        public override void PostApply(IActionContext context)
        {
            OutputStdDebug("OpenDiagramAction.PostApply() #1");
            ReferenceCollection diagramReference = null;
            Entity subject = ModelSearchHelper.GetEntity(context.Subject);
            // The metaclass string selects the Project/Package branch below.
            string elementMetaClass = subject.getUniqueName().getMetaclass();
            OutputStdDebug("OpenDiagramAction.PostApply() #2");

            // A diagram reference opens directly, and a Project or Package opens its default class
            // diagram. Any other element leaves diagramReference null, so nothing is opened.
            if (subject is ReferenceCollection)
            {
                diagramReference = (ReferenceCollection)subject;
            }
            else if ("Project" == elementMetaClass || 
                     "Package" == elementMetaClass)
            {
                // If this yields null, the open step is skipped.
                diagramReference = ModelSearchHelper.FindDefaultClassDiagram(subject);
            }
            if (diagramReference != null)
            {
                try
                {
                    OutputStdDebug("OpenDiagramAction.PostApply() #3");
                    DiagramManagerAccess.Manager.openDiagram(diagramReference);
                    OutputStdDebug("OpenDiagramAction.PostApply() #4");
                }
                catch (Exception exc)
                {
                    // Failures from openDiagram are traced and swallowed, so they do not propagate
                    // out of PostApply.
                    DebugMonitor.TraceException(this, exc);
                }
            }
            OutputStdDebug("OpenDiagramAction.PostApply() FINISHED");
        }
    }
}
