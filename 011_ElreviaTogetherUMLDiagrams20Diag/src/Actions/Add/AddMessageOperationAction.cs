/*
 * Creates an operation or a constructor on the type of the lifeline that receives the selected
 * message or invocation specification. It then stores the new member's UIN in the selected
 * element's "signalOrOperationName". CanApply and Apply find that receiver type the same way. The
 * element's registration class picks the start point: an invocation specification uses its receive
 * execution, and a message uses its link destination. The code then climbs to the enclosing
 * "SD20_Lifeline" and takes its type. The createConstructor flag, fixed at construction, decides
 * which kind of member is created.
 */
using System;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Actions.Add
{
    /// <summary>
    /// Action used to add an operation (or a constructor) from interaction context menu
    /// </summary>
    class AddMessageOperationAction : AbstractAction
    {
        /// <summary>
        /// Chooses between "rc:design:Constructor20" and "rc:design:Operation20" in both CanApply
        /// and Apply, so one class serves two menu items.
        /// </summary>
        private readonly bool myCreateConstructor;

        public AddMessageOperationAction(AbstractAction.ActionInitializer initializer, bool createConstructor)
            : base(initializer)
        {
            this.myCreateConstructor = createConstructor;
        }

        public override bool CanApply(IActionContext context)
        {
            // Check read only
            bool result = false;
            Element classSDSubject = context.Subject;
            if (classSDSubject != null)
            {
                result = !Boolean.TrueString.Equals(classSDSubject.getPropertyValue("$ReadOnly"));
            }

            // Check that a child can be created in the parent class
            if (result)
            {
                Entity classSDEntity = ModelSearchHelper.GetEntity(classSDSubject);

                String classSDRegistrationClass = classSDEntity.getMetaInfo().TheRegistrationClass;

                // Stays null for any other registration class and is passed on as null to the
                // lifeline lookup.
                Entity destinationLifeline = null;
                if ("SD20_Int_InvocationSpecification".Equals(classSDRegistrationClass))
                {
                    // For the invocation specification you have to get the corresponding message.
                    destinationLifeline = InteractionModelHelper.GetReceiveExecution(classSDEntity);
                }
                else if ("SD20_Message".Equals(classSDRegistrationClass))
                {
                    // A message is a Link, so its receiving end is the Destination; the cast to
                    // Entity yields null if that end is not an Entity.
                    destinationLifeline = (classSDEntity as Link).Destination as Entity;
                }

                Entity receiver = InteractionModelHelper.GetType(ModelSearchHelper.FindParentByMetaclass(destinationLifeline, "SD20_Lifeline"));

                // With no receiver type there is no class to add the member to, so the action is
                // disabled.
                if (receiver == null)
                {
                    result = false;
                }
                if (result)
                {
                    String childRegClass = this.myCreateConstructor ? "rc:design:Constructor20" : "rc:design:Operation20";
                    // Asks the receiver type itself whether it accepts the chosen kind of member.
                    result = receiver.canCreateChildEntity(childRegClass, null);
                }
            }

            return result;
        }

        public override bool Apply(IActionContext context)
        {
            Entity classSDEntity = ModelSearchHelper.GetEntity(context.Subject);

            String classSDRegistrationClass = classSDEntity.getMetaInfo().TheRegistrationClass;
            Entity destinationLifeline = null;
            if ("SD20_Int_InvocationSpecification".Equals(classSDRegistrationClass))
            {
                // For the invocation specification you have to get the corresponding message.
                destinationLifeline = InteractionModelHelper.GetReceiveExecution(classSDEntity);
            }
            else if ("SD20_Message".Equals(classSDRegistrationClass))
            {
                destinationLifeline = (classSDEntity as Link).Destination as Entity;
            }

            // This must stay in step with the resolution in CanApply, or the action could be
            // enabled for a receiver that Apply cannot reach.
            Entity receiver = InteractionModelHelper.GetType(ModelSearchHelper.FindParentByMetaclass(destinationLifeline, "SD20_Lifeline"));

            if (receiver != null)
            {
                // Create the child
                try
                {
                    String childRegClass = this.myCreateConstructor ? "rc:design:Constructor20" : "rc:design:Operation20";
                    Entity newOperation = receiver.createChildEntity(childRegClass, null);
                    if (newOperation != null)
                    {
                        String addedOperationUIN = newOperation.getUniqueName().getUin();

                        // The message or invocation specification now names the new member by its
                        // UIN.
                        classSDEntity.setPropertyValue("signalOrOperationName", addedOperationUIN);
                    }
                }
                catch (VetoException ve)
                {
                    // never mind, just return
                }

                // Reports success whenever a receiver was found, including when creation was
                // vetoed or returned null.
                return true;
            }

            return false;
        }
    }
}
