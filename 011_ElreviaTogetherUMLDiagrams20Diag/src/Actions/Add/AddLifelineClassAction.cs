/*
 * Creates a new class for the selected interaction element and points that element's
 * "_connectableElementType" property at the new class's unique name. CanApply enables the action
 * only if three checks pass: the element is not flagged read-only,
 * InteractionModelHelper.RepresentsWasSet is false for it, and its parent package allows a
 * "rc:design:Class20" child. Apply looks up the parent package again and creates the class there.
 */
using System;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Actions.Add
{
    /// <summary>
    /// Action used to add a lifeline class in interaction context menu
    /// </summary>
    class AddLifelineClassAction : AbstractAction
    {
        public AddLifelineClassAction(AbstractAction.ActionInitializer initializer)
            : base(initializer)
        {
        }

        public override bool CanApply(IActionContext context)
        {
            // Check read only
            bool result = false;
            Element classSDSubject = context.Subject;
            if (classSDSubject != null)
            {
                // String.Equals is an exact, case-sensitive match, so only the value "True" marks
                // the element read-only. A null or missing value leaves the action enabled.
                result = !Boolean.TrueString.Equals(classSDSubject.getPropertyValue("$ReadOnly"));
            }

            // This runs even when the subject is null; the entity is needed both by the represents
            // check and by the package lookup.
            Entity classSDEntity = ModelSearchHelper.GetEntity(classSDSubject);

            // Disable if taken from designer or is a Participant
            if (result && InteractionModelHelper.RepresentsWasSet(classSDEntity))
            {
                result = false;
            }

            // Check that a child can be created in the parent package
            if (result)
            {
                Entity parentPackage = ModelSearchHelper.FindParentPackage(classSDEntity);
                // The parent package decides whether the class can be created, which keeps
                // CanApply consistent with where Apply creates it.
                result = parentPackage.canCreateChildEntity("rc:design:Class20", null);
            }

            return result;
        }

        public override bool Apply(IActionContext context)
        {
            Entity classSDEntity = ModelSearchHelper.GetEntity(context.Subject);
            Entity parentPackage = ModelSearchHelper.FindParentPackage(classSDEntity, false);

            if (parentPackage != null)
            {
                // Create the child
                try
                {
                    Entity newClass = parentPackage.createChildEntity("rc:design:Class20", null);
                    if (newClass != null)
                    {
                        String addedClassUIN = newClass.getUniqueName().getUin();

                        // Links the element to the new class by UIN rather than by object
                        // reference.
                        classSDEntity.setPropertyValue("_connectableElementType", addedClassUIN);
                    }
                }
                catch (VetoException ve)
                {
                    // never mind, just return
                }

                // Returns true whenever a parent package was found, even if creation returned null
                // or was vetoed.
                return true;
            }

            return false;
        }
    }
}
