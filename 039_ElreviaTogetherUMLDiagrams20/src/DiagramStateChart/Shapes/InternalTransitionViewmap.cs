/*
 * Shows internal transitions inside a state as one editable text line and writes edits back to the
 * model. The viewmap creates the shape, and the shape builds its label from the $name property
 * plus a transition string. TransitionInplaceUtil builds that string from the trigger, guard and
 * effect properties. The inplace editor starts from the same label text and, when editing ends,
 * splits the input at its first colon into name and transition parts. The transition part passes a
 * permission check and is then applied as one command that writes all three properties.
 */
using System;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.OpenAPI3.Commands;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;
using Elrevia.Together.OpenAPI3.Resources;

using Elrevia.Together.Diagram.Basics.Diagram.Tools;
namespace Elrevia.Together.UMLDiagrams20.DiagramStateChart.Shapes
{
    internal class InternalTransitionViewmap : InnerNodeViewmap
    {
        protected override IDiagramElement createInnerDiagramElement(Reference reference, IDiagramElement parent)
        {
            return new InternalTransitionShape20(reference, parent);
        }
    }

    public class InternalTransitionShape20 : ExtendedInnerMemberWithInplaceAsNameShape
    {
        public InternalTransitionShape20(Reference reference, IDiagramElement parent)
            : base(reference, parent, true)
        {
            this.NameInplace = new TransitionInplace(this, NameLabelShape);
        }

        /// <summary>
        /// Builds "name: transition", adding the colon part only when the transition text is not
        /// blank; for example name evt, trigger tick, guard x&gt;0 and effect inc() give "evt:
        /// tick[x&gt;0]/inc()".
        /// </summary>
        internal string createNameLabelText()
        {
            System.Text.StringBuilder result = new System.Text.StringBuilder();
            result.Append(ElementReference.getEntity().getPropertyValue("$name"));

            String attributes = TransitionInplaceUtil.getTransitionValue(this.ElementEntity);
            if (attributes != null && attributes.Trim().Length > 0)
            {
                result.Append(": " + attributes);
            }
            return result.ToString();
        }

        protected override String getNameLabelText()
        {
            String txt = createNameLabelText();
            // A blank label, such as an unnamed transition with no trigger, guard or effect, is
            // replaced by a resource string so the line still shows something.
            if (txt.Trim().Length == 0)
            {
                txt = ResourcesAccess.ResManager.CallerResourceProvider().GetString(
                     "InternalTransitionShape.EmptyLineString"); // NOI18N
            }
            return txt;
        }

        internal class TransitionInplace : PropertyShapeInplace
        {
            public TransitionInplace(IDiagramElement diagel, INodeShape shape) : base(diagel, shape, null) { }

            public override void OnEditFinished(string newValue)
            {
                // Only the first colon splits: "a:b:c" sets the name to "a" and passes "b:c" on as
                // the transition text, untrimmed. Input without a colon becomes the whole name,
                // and the transition is set from null.
                int colonIndex = newValue.IndexOf(":");
                if (colonIndex >= 0)
                {
                    InplaceUtils.setPropertyValue(this.Reference, "$name", newValue.Substring(0, colonIndex));
                    TransitionInplaceUtil.setTransitionValue(newValue.Substring(colonIndex + 1), this.Reference);
                }
                else
                {
                    InplaceUtils.setPropertyValue(this.Reference, "$name", newValue);
                    TransitionInplaceUtil.setTransitionValue(null, this.Reference);
                }
            }

            public override string Text
            {
                get
                {
                    // The editor starts from the built label, not from the placeholder shown for
                    // blank labels, so an empty transition opens as empty text.
                    return ((InternalTransitionShape20)(object)Element).createNameLabelText();
                }
            }
        }
    }

    public class TransitionInplaceUtil
    {
        public static string getTransitionValue(Entity entity)
        {
            string trigg = entity.getPropertyValue("@__trigger");
            string eff = entity.getPropertyValue("@__effect");
            string guard = entity.getPropertyValue("@guard");

            System.Text.StringBuilder result = new System.Text.StringBuilder();
            if (trigg != null && trigg.Trim().Length != 0)
            {
                // Inserting at index 0 of the still empty builder puts the trigger first; guard
                // and effect are then appended after it, in that order.
                result.Insert(0, trigg);
            }

            if (guard != null && guard.Trim().Length != 0)
            {
                // Newlines in the guard become spaces so the label stays on one line.
                result.Append("[" + guard.Replace("\n", " ") + "]");
            }
            if (eff != null && eff.Trim().Length != 0)
            {
                result.Append("/");
                result.Append(eff);
            }

            return result.ToString();
        }

        private static bool canSetTransitionValue(String display, Entity entity)
        {
            // Splits the display string the same way the command's Execute does, so the check
            // covers exactly the values that would be written; all three properties must accept
            // their value.
            String trigg = InplaceUtils.findEntry(display, '\0');
            String guard = InplaceUtils.findEntry(display, '[');
            String eff = InplaceUtils.findEntry(display, '/');

            return InplaceUtils.canSetPropertyValue(entity, "@__trigger", trigg, null)
                && InplaceUtils.canSetPropertyValue(entity, "@__effect", eff, null)
                && InplaceUtils.canSetPropertyValue(entity, "@guard", guard, null);
        }

        public static void setTransitionValue(string display, Reference reference)
        {
            try
            {
                // The command runs only after the check passes. A VetoException raised anywhere in
                // this block is shown in a message box instead of reaching the editor.
                if (canSetTransitionValue(display, reference.getEntity()))
                {
                    CommandProcessorAccess.CommandProcessor.ExecuteCommand(new SetTransitionParametersCommand(
                        reference.getEntity(), reference.getReferenceCollection(), display));
                }
            }
            catch (VetoException e)
            {
                InplaceUtils.ShowMessageBox(e.Message);
            }
        }

        class SetTransitionParametersCommand : InplaceUtils.BaseCommand
        {
            public SetTransitionParametersCommand(Element element, ReferenceCollection refColl, String propertyValue)
                    : base(element, refColl, null, propertyValue)
            {
            }

            public override void Execute()
            {
                // Parses the stored display string again when the command runs, then writes
                // trigger, effect and guard in that order.
                String trigg = InplaceUtils.findEntry(myPropertyValue as string, '\0');
                String guard = InplaceUtils.findEntry(myPropertyValue as string, '[');
                String eff = InplaceUtils.findEntry(myPropertyValue as string, '/');
                ((PropertyMap)myElement).setPropertyValue("@__trigger", trigg);
                ((PropertyMap)myElement).setPropertyValue("@__effect", eff);
                ((PropertyMap)myElement).setPropertyValue("@guard", guard);
            }
        }
    }
}
