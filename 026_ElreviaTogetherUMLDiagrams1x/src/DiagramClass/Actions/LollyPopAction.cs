/*
 * Toggles the "$circleView" property on selected diagram references. IsApplicable requires at
 * least one selected reference whose parent reference is a ReferenceCollection. CanApply requires
 * every subject to be a plain reference and all subjects to agree on whether the property exists.
 * Apply flips the value on each reference, and IsCheckedState reports the current value for the
 * context's single subject.
 */
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Actions
{
    public class LollyPopAction : BaseDiagramAction
    {
        public LollyPopAction(AbstractAction.ActionInitializer initializer) : base(initializer) { }

        /// <summary>
        /// Lets the action run on a multiple selection; Apply and CanApply walk all subjects.
        /// </summary>
        public override bool CanProcessSeveralSubjects
        {
            get { return true; }
        }

        public override bool Apply(IActionContext context)
        {
            bool result = false;

            IElementEnumerator subjects = context.GetSubjects();
            while (subjects.MoveNext())
            {
                Reference reference = subjects.CurrentElement as Reference;
                if (reference != null)
                {
                    // The value of "$circleView" is taken as the current state. A missing or "False"
                    // value produces "True", and a "True" value produces "False".
                    bool circleView = !bool.TrueString.Equals(reference.getPropertyValue("$circleView"));
                    try
                    {
                        reference.setPropertyValue("$circleView", circleView.ToString());
                        // The result is true if at least one reference was updated; vetoed
                        // references are skipped.
                        result = true;
                    }
                    catch (VetoException e)
                    { }
                }
            }

            return result;
        }

        public override bool CanApply(IActionContext context)
        {
            bool result = false;

            if (base.CanApply(context))
            {
                bool goodState = true;
                bool firstCircleViewValue = true;
                IElementEnumerator subjects = context.GetSubjects();
                while (subjects.MoveNext())
                {
                    Reference reference = subjects.CurrentElement as Reference;
                    // Any subject that is not a reference, or that is a ReferenceCollection,
                    // disables the action for the whole selection.
                    if (reference == null || reference is ReferenceCollection)
                    {
                        result = false;
                        break;
                    }
                    // Only the presence of the property is compared, not its value. Example: one
                    // reference with "False" and one without the property disable the action,
                    // although toggling would set both to "True".
                    bool circleViewFlag = reference.hasProperty("$circleView");
                    // goodState is true only for the first subject, whose flag becomes the value
                    // the others must match. With no subjects the result stays false.
                    if (goodState)
                    {
                        firstCircleViewValue = circleViewFlag;
                        result = true;
                        goodState = false;
                    }
                    else if (circleViewFlag != firstCircleViewValue)
                    {
                        result = false;
                        break;
                    }

                }
            }

            return result;
        }

        protected override bool IsCheckedState(IActionContext context)
        {
            bool result = false;
            Reference reference = context.Subject as Reference;
            if (reference != null)
            {
                // A missing value, or any value other than "True", reads as unchecked.
                result = bool.TrueString.Equals(reference.getPropertyValue("$circleView"));
            }
            return result;
        }

        public override bool IsApplicable(IActionContext context)
        {
            bool result = false;
            if (base.IsApplicable(context))
            {
                IElementEnumerator subjects = context.GetSubjects();
                while (subjects.MoveNext())
                {
                    // The loop stops at the first reference whose parent is a ReferenceCollection.
                    if (result)
                    {
                        break;
                    }
                    Reference reference = subjects.CurrentElement as Reference;
                    if (reference != null)
                    {
                        Reference parent = reference.getParentReference();
                        if (parent is ReferenceCollection)
                        {
                            result = true;
                        }
                    }
                }
            }

            return result;
        }
    }
}
