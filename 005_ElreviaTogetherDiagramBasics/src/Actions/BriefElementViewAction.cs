/*
 * Toggles brief view for the selected diagram references by adding or clearing the $briefView
 * property. The same value is pushed down to every nested reference. CanApply allows the toggle
 * only when all subjects are references that currently agree on the property, so one click flips
 * them consistently. Apply flips each subject based on its own current state. IsCheckedState
 * reports the primary subject's state for the check mark.
 */
namespace Elrevia.Together.Diagram.Basics.Actions
{
    using Elrevia.Together.OpenAPI3.Actions;
    using Elrevia.Together.OpenAPI3.Model.Elements;
    using ModelEnums=Elrevia.Together.OpenAPI3.Model.Enums;

    class BriefElementViewAction : 
        BaseDiagramAction
    {
        public BriefElementViewAction(Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer initializer) 
            : base(initializer)
        {
        }

        /// <summary>
        /// Enables multi-selection: Apply and CanApply iterate context.GetSubjects rather than
        /// using only context.Subject.
        /// </summary>
        public override bool CanProcessSeveralSubjects
        {
            get { return true; }
        }

        public override bool Apply(Elrevia.Together.OpenAPI3.Actions.IActionContext context)
        {
            bool result = false;
            ModelEnums.IElementEnumerator enumerator = context.GetSubjects();
            while (enumerator.MoveNext())
            {
                Reference reference = enumerator.CurrentElement as Reference;
                if (reference != null)
                {
                    processElement(reference);
                    // Result becomes true once any reference was processed; subjects that are not
                    // references are skipped.
                    result = true;
                }
            }
            return result;
        }

        private void processElement(Reference reff)
        {
            if (reff != null)
            {
                // Presence of the property, not its text, marks brief view. If it is present,
                // passing null turns brief view off; if it is absent, "true" turns it on.
                string value = reff.hasProperty("$briefView") ? null : "true";
                setBriefView(reff, value);
            }
        }

        private void setBriefView(Reference reff, string value)
        {
            if (reff != null)
            {
                reff.setPropertyValue("$briefView", value);

                // Recursion reaches all descendants, so every nested reference ends up with
                // exactly the parent's value, even one that previously differed.
                ModelEnums.ReferenceEnumeration enumeration = reff.references();
                while (enumeration.hasMoreElements())
                {
                    // Nested references take the same state as their parent.
                    setBriefView(enumeration.next(), value);
                }
            }
        }

        public override bool CanApply(Elrevia.Together.OpenAPI3.Actions.IActionContext context)
        {
            bool result = base.CanApply(context);
            if (result)
            {
                bool first = true;
                bool refState = true;
                ModelEnums.IElementEnumerator enumerator = context.GetSubjects();
                while (enumerator.MoveNext())
                {
                    Reference reference = enumerator.CurrentElement as Reference;
                    if (reference == null)
                    {
                        // A single non-reference subject disables the action for the whole
                        // selection.
                        return false;
                    }

                    bool refValue = reference.hasProperty("$briefView");
                    if (first)
                    {
                        refState = refValue;
                        result = true;
                        first = false;
                    }
                    else if (refValue != refState)
                    {
                        // Example: three subjects where the first two have $briefView and the
                        // third does not; the third mismatches refState, so a mixed selection
                        // cannot be toggled.
                        result = false;
                        break;
                    }
                }
            }
            return result;
        }
        
        /// <summary>
        /// Reads only context.Subject, so with a multi-selection the check mark reflects the
        /// primary subject; CanApply guarantees the others agree.
        /// </summary>
        protected override bool IsCheckedState(IActionContext context)
        {
            bool result = false;
            Reference reference = context.Subject as Reference;
            if (reference != null)
            {
                result = reference.hasProperty("$briefView");
            }
            return result;
        }
    }
}
