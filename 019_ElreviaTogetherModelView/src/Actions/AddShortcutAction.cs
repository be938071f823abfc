/*
 * Adds the selected model element as a shortcut on the currently active diagram, using the model's
 * copy helper. CanApply and Apply follow the same chain: a non-null subject, then an active
 * diagram, then that diagram's reference collection, then the subject passed to the helper in a
 * one-element array. A VetoException from the helper is caught, so the result is simply false.
 * CanApply also refuses when the diagram reference is null or its "$ReadOnly" property equals
 * "True".
 */
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Diagram;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;

namespace Elrevia.Together.ModelView.Actions
{
    internal class AddShortcutAction : AbstractAction
    {
        public AddShortcutAction(AbstractAction.ActionInitializer initializer)
          : base(initializer)
        {
        }

        public override bool CanApply(IActionContext context)
        {
            bool blnRetVal = false;
            Element subject = context.Subject;
            if (subject != null)
            {
                IDiagram activeDiag = DiagramManagerAccess.Manager.ActiveDiagram;
                if (activeDiag != null)
                {
                    ReferenceCollection diagramReference = activeDiag.DiagramReference;
                    // Boolean.TrueString is "True" and the comparison is ordinal and
                    // case-sensitive. A value of "true" or a null value therefore does not mark
                    // the diagram as read-only.
                    if (diagramReference != null && !System.Boolean.TrueString.Equals(diagramReference.getPropertyValue("$ReadOnly")))
                    {
                        ICopyHelper copyHelper = ModelAccess.getInstance().getCopyHelper();
                        try
                        {
                            // The helper's answer becomes the result as it is; a veto thrown while
                            // checking counts as "cannot paste".
                            blnRetVal = copyHelper.CanPasteShortcut(new Element[1]
                                { subject }, diagramReference, null);
                        }
                        catch (VetoException)
                        {
                            // Nothing. Leave blnRetVal == false.
                        }
                    }
                }
            }
            return blnRetVal;
        }

        public override bool Apply(IActionContext context)
        {
            bool blnRetVal = false;
            Element subject = context.Subject;
            if (subject != null)
            {
                IDiagram activeDiag = DiagramManagerAccess.Manager.ActiveDiagram;
                if (activeDiag != null)
                {
                    ReferenceCollection diagramReference = activeDiag.DiagramReference;
                    // Apply does not repeat CanApply's read-only and null-reference checks; it
                    // passes whatever reference the diagram holds.
                    ICopyHelper copyHelper = ModelAccess.getInstance().getCopyHelper();
                    try
                    {
                        // Returns true only if the helper reports success; a veto leaves the
                        // result false instead of propagating.
                        blnRetVal = copyHelper.PasteShortcut(new Element[1]
                            { subject }, diagramReference, null);
                    }
                    catch (VetoException)
                    {
                        // Nothing. Leave blnRetVal == false.
                    }
                }
            }
            return blnRetVal;
        }
    }
}
