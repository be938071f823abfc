namespace Elrevia.Together.DiagramInteraction.Actions
{
    using System;
    using System.Windows.Forms;

    using Elrevia.Together.Diagram.Basics.Actions;
    using Elrevia.Together.DiagramInteraction.Util;
    using Elrevia.Together.OpenAPI3.Actions;
    using Elrevia.Together.OpenAPI3.Actions.Utils;
    using Elrevia.Together.OpenAPI3.Model.Elements;

    /// <summary>
    /// Imports the class instantiated by the subject of the action into the diagram.
    /// The class is added to the diagram as an imported reference.
    /// </summary>
    public class ImportClassAction
        : BaseDiagramAction
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="initializer">The initializer of the action.</param>
        public ImportClassAction(ActionInitializer initializer)
            : base(initializer)
        {
        }

        /// <summary>
        /// Determines if this action can be applied within the specified context.
        /// </summary>
        /// <param name="context">The context in which the action is applied.</param>
        /// <returns>true, if the action can be applied within the specified context.
        /// false, if the action cannot be applied within the specified context.</returns>
        public override bool CanApply(IActionContext context)
        {
            // Starts false so that a missing subject, class or diagram makes the action
            // unavailable.
            bool answer = false;
            Entity realSubject = this.GetRealSubject(context);
            if (realSubject != null)
            {
                Entity instantiatedClass = ActionUtil.GetInstantiatedClass(realSubject);
                ReferenceCollection refColl = context.Diagram;

                // The diagram counts as read-only only when "$ReadOnly" equals bool.TrueString
                // exactly; a missing or differently cased value leaves it writable.
                if (instantiatedClass != null && refColl != null 
                    && !bool.TrueString.Equals(refColl.getPropertyValue("$ReadOnly")))
                {
                    // The template is marked "$imported" so the model judges the same kind of
                    // reference that Apply will add; without the mark the check could allow what
                    // the addition vetoes.
                    Reference myRef = ModelAccess.getInstance().createReferenceTemplate();
                    myRef.setPropertyValue("$imported",bool.TrueString);
                    try
                    {
                        // A veto from the model means the addition is refused, so it is swallowed
                        // and the action stays unavailable.
                        answer = refColl.canAddReference(instantiatedClass, myRef);
                    }
                    catch (VetoException) { }
                }
            }
            return answer;
        }

        /// <summary>
        /// Executes the command by modifying the model.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns>true, if the action worked well.
        /// false, otherwise.</returns>
        public override bool Apply(IActionContext context)
        {
            bool answer = false;

            Entity realSubject = this.GetRealSubject(context);

            if (realSubject != null)
            {
                Entity instantiatedClass = ActionUtil.GetInstantiatedClass(realSubject);
                ReferenceCollection refColl = context.Diagram;
                // The read-only flag is not checked again here; Apply relies on CanApply having
                // been consulted first.
                if (instantiatedClass != null && refColl != null)
                {
                    Reference myRef = ModelAccess.getInstance().createReferenceTemplate();
                    myRef.setPropertyValue("$imported",bool.TrueString);

                    Reference newRef = null;
                    try
                    {
                        // A veto leaves newRef null, so the action reports failure instead of
                        // throwing.
                        newRef = refColl.addReference(instantiatedClass, myRef);
                    } catch (VetoException) { }
                    answer = (newRef != null);
                }
            }

            return answer;
        }
    }
}
