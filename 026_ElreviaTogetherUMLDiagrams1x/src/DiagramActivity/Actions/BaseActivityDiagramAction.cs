using System;
using System.Drawing;

using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams1x.Common.Actions;

namespace Elrevia.Together.UMLDiagrams1x.DiagramActivity.Actions
{
    /// <summary>
    /// Palette action that creates one activity-diagram node of the given metaclass, always under
    /// the "uml15" profile passed to the base class.
    /// </summary>
    class BaseActivityDiagramAction : BaseCreateNodeActionWithSpecColors
    {
        /**
         * This constructor is used when there is no "create e-link from this shape" action to perform.
         *
         * @param metacassToCreate Metaclass for the new node to create.
         * @param back Background color for the palette action
         * @param fore Foreground color for the palette action
         */
        public BaseActivityDiagramAction(AbstractAction.ActionInitializer initializer, String metaclassToCreate, Color back, Color fore)
            : base(initializer, metaclassToCreate, "uml15", back, fore)
        {
        }

        /**
         * This constructor is used when there is NO "create e-link from this shape" action to perform (no linkMetaClassToCreate exists) and we're willing to use default colors for backgroun and foreground.
         * @param metacassToCreate Metaclass for the new node to create.
         */
        public BaseActivityDiagramAction(AbstractAction.ActionInitializer initializer, String metaclassToCreate)
            : base(initializer, metaclassToCreate, "uml15")
        {
        }

        /// Use this constructor when there IS a "create e-link from this shape" action to perform.
        public BaseActivityDiagramAction(AbstractAction.ActionInitializer initializer, String metaclassToCreate, string linkActionId)
            : this(initializer, metaclassToCreate, linkActionId, Color.Empty, Color.Empty)
        {
        }

        /**
         * Use this constructor when there IS a "create e-link from this shape" action to perform AND you want to modify the default colors used by the
         * action interface.
         * @param linkActionId resource key refering an IAction on whose base this action will be built.
         */
        public BaseActivityDiagramAction(AbstractAction.ActionInitializer initializer, String metaclassToCreate, string linkActionId, Color back, Color fore)
            : base(initializer, metaclassToCreate, "uml15", linkActionId, back, fore)
        {
        }

        /// <summary>
        /// Beyond the base check, a "State" subject only qualifies when it sits directly in an
        /// Activity Diagram, so activity nodes are not offered inside states of other diagrams.
        /// </summary>
        public override bool IsApplicable(IActionContext context)
        {
            bool ret = false;

            // If the base check fails the result stays false whatever the subject is.
            if (base.IsApplicable(context))
            {
                String registrationClass = context.SubjectRegistrationClass;
                {
                    if ("State".Equals(registrationClass))
                    {
                        // A State subject that is not a Reference has no parent collection to
                        // test, so it is accepted as is.
                        if (context.Subject is Reference)
                        {
                            ReferenceCollection parentRC = (context.Subject as Reference).getReferenceCollection();
                            // A Reference with no parent collection gives false, since the default
                            // of ret is kept.
                            if (parentRC != null)
                            {
                                // The diagram kind is compared by its metaclass name, so it has to
                                // match the "Activity Diagram" string used in the metadata
                                // exactly.
                                ret = "Activity Diagram" == parentRC.getUniqueName().getMetaclass();
                            }
                        }
                        else
                        {
                            ret = true;
                        }
                    }
                    else
                    {
                        // Subjects other than State pass on the base check alone.
                        ret = true;
                    }
                }
            }
            return ret;
        }
    }
}
