/*
 * Menu entry that assigns one fixed operation to a selected message link. CanApply requires a
 * constructor or destructor operation to be accepted by the link's @Creation or @Destruction
 * property. Apply writes the operation's unique id into @OperationId.
 */
using System;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DiagramInteraction.Actions
{
    class ChooseOperationMenuAction : ChooseOperationAction
    {
        /// <summary>
        /// The operation this entry assigns, set once when ChooseOperationDynamicAction creates the
        /// entry.
        /// </summary>
        private Entity myOperation;

        public ChooseOperationMenuAction(AbstractAction.ActionInitializer initializer,Entity operation) : base(initializer)
        {
            myOperation = operation;
        }

        public override bool CanApply(IActionContext context)
        {
            bool rs = false;
            Element element = GetRealSubject(context);
            string registrationClass = myOperation.getPropertyValue("$registrationClass");
            if (element != null)
            {
                try
                {
                    if (registrationClass == "rc:Constructor") // constructor
                    {
                        rs = element.canSetPropertyValue("@Creation", Boolean.TrueString);
                    }
                    else // destructor
                        if (registrationClass == "rc:Destructor")
                    {
                        rs = element.canSetPropertyValue("@Destruction", Boolean.TrueString);
                    }
                    else
                    {
                        rs = true;
                    }
                }
                catch (VetoException ex)
                {}
            }
            return rs;
        }

        public override bool Apply(IActionContext context)
        {
            bool rs = false;
            Element element = GetRealSubject(context);
            if (element != null)
            {
                try {
                    // The operation is stored as the text of its unique id; a VetoException from
                    // the write is caught here and not passed on.
                    element.setPropertyValue("@OperationId", myOperation.getUniqueName().getID().ToString());
                }
                catch (VetoException ex)
                {}
            }
            return rs;
        }
    }
}
