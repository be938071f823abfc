/*
 * Specializes MessageLinkInplaceHelper for reply messages. Formatting, stereotype text and
 * ParseInputString1 are inherited, while the two overrides read and write reply_commentary instead
 * of call_commentary. Because ParseInputString1 calls the virtual setParsedValues, parsing through
 * this helper's Instance runs ReplyPropertyCommand.
 */
using Elrevia.Together.OpenAPI3.Commands;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes
{
    internal class ReturnLinkInplaceHelper : MessageLinkInplaceHelper
    {
        /// <summary>
        /// Reads the properties straight from the entity, with reply_commentary as the comment, and
        /// formats them with the inherited GetDisplayString. As a result, replyShown still hides
        /// attr= and :ret.
        /// </summary>
        internal override string GetDisplayString(Entity reply, bool replyShown)
        {
            string attr = reply.getPropertyValue("attribute");
            string ret = reply.getPropertyValue("returnValue");
            string args = reply.getPropertyValue("_messageArguments");
            string sign = reply.getPropertyValue("signalOrOperationName");
            string comm = reply.getPropertyValue("reply_commentary");
            return GetDisplayString(replyShown, attr, ret, args, sign, comm);
        }

        internal override void setParsedValues(Reference reply, string attr, string sign, string args, string ret, string comm)
        {
            CommandProcessorAccess.CommandProcessor.ExecuteUndoableCommand(new ReplyPropertyCommand(reply, attr, sign, args, ret, comm));
        }

        //Command to update properties
        private class ReplyPropertyCommand : InplaceUtils.BaseCommand
        {
            private string myAttr;
            private string mySign;
            private string myArgs;
            private string myRet;
            private string myComm;
            
            internal ReplyPropertyCommand(Reference reference, string attr, string sign, string args, string ret, string comm)
                : base(reference.getEntity(), reference.getReferenceCollection(), null, null)
            {
                myAttr = attr;
                mySign = sign;
                myArgs = args;
                myRet = ret;
                myComm = comm;
            }

            public override void Execute()
            {
                // Writes the properties in this order. A VetoException stops the remaining writes
                // and keeps the earlier ones; it is caught, so the command returns normally.
                try
                {
                    ((PropertyMap)myElement).setPropertyValue("attribute", myAttr);
                    ((PropertyMap)myElement).setPropertyValue("signalOrOperationName", mySign);
                    ((PropertyMap)myElement).setPropertyValue("_messageArguments", myArgs);
                    ((PropertyMap)myElement).setPropertyValue("returnValue", myRet);
                    ((PropertyMap)myElement).setPropertyValue("reply_commentary", myComm);
                }
                catch (VetoException ex)
                {
                    //ignore
                }
            }
        }

        /// <summary>
        /// Hides the base Instance, which keeps its own separate MessageLinkInplaceHelper. Callers
        /// therefore get reply behavior only through this type.
        /// </summary>
        internal static new ReturnLinkInplaceHelper Instance
		{
			get
			{
				if (inst == null)
				{
					inst = new ReturnLinkInplaceHelper();
				}
				return inst;
			}
		}

        private static ReturnLinkInplaceHelper inst;
    }
}
