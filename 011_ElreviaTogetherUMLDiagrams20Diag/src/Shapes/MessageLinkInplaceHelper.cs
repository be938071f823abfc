/*
 * Builds the one-line text shown on a message link and turns edited text back into message
 * properties. GetDisplayString reads the attribute, return value, arguments, signal or operation
 * name and commentary properties and formats them. ParseInputString1 splits an edited line with
 * the shared signature pattern and hands the parts to setParsedValues, which runs an undoable
 * MessagePropertyCommand. Reading and writing both go through virtual methods, so
 * ReturnLinkInplaceHelper reuses the formatting and parsing while swapping the commentary
 * property. The helper is reached through the lazily created static Instance.
 */
using System;
using System.Windows.Forms;

using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Commands;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.Diagram.Basics;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
using System.Text.RegularExpressions;
using System.Text;
using Elrevia.Together.DrawingSurface.Shapes.Link;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Figure;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.DrawingSurface.ShapeLayout;
using Elrevia.Together.DrawingSurface.Handles;

using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes
{
    internal class MessageLinkInplaceHelper
    {
        private static MessageLinkInplaceHelper inst;

        /// <summary>
        /// Wraps the trimmed call_stereotype value in double angle brackets, so "  async " becomes
        /// "&lt;&lt;async&gt;&gt;". A missing value gives an empty string, while a whitespace-only
        /// value gives "&lt;&lt;&gt;&gt;".
        /// </summary>
        internal string GetStereotypeString(Entity message)
        {
            StringBuilder sb = new StringBuilder();
            string st = ((PropertyMap) message).getPropertyValue("call_stereotype");
            if (st != null)
            {
                sb.Append("<<").Append(st.Trim()).Append(">>");
            }
            return sb.ToString();
        }

		/// <summary>
		/// The reply flag is true only when sd20_reply_message_exists holds exactly "True", which
		/// is the case-sensitive bool.TrueString. A missing property compares unequal and gives
		/// false.
		/// </summary>
		internal string GetDisplayString(Entity message)
		{
            return GetDisplayString(message, bool.TrueString.Equals(((PropertyMap) message).getPropertyValue("sd20_reply_message_exists")));
        }

        /// <summary>
        /// Virtual so that ReturnLinkInplaceHelper can read the same properties with
        /// reply_commentary in place of call_commentary.
        /// </summary>
        internal virtual string GetDisplayString(Entity message, bool replyShown)
        {
            string attr = message.getPropertyValue("attribute");
            string ret = message.getPropertyValue("returnValue");
            string args = message.getPropertyValue("_messageArguments");
            string sign = ((PropertyMap) message).getPropertyValue("signalOrOperationName");
            string comm = message.getPropertyValue("call_commentary");
            return GetDisplayString(replyShown, attr, ret, args, sign, comm);
        }

        /// <summary>
        /// Builds attr=name(args):ret //comm, dropping attr= and :ret when the reply is shown.
        /// Example with replyShown false, attr "r", sign "'foo(int)'", args "x", ret "int" and comm
        /// "note": the quotes and the parameter list are stripped to "foo", giving "r=foo(x):int
        /// //note".
        /// </summary>
        internal string GetDisplayString(bool replyShown, string attr, string ret, string args, string sign, string comm)
        {
            // With neither a name nor arguments, the label falls back to a single asterisk and
            // ignores attr, ret and the comment. Null and whitespace-only strings both count as
            // empty here.
            if (isEmpty(sign) && isEmpty(args))
            {
                return "*";
            }
            else
            {
                if (!isEmpty(sign))
                {
                    sign = sign.Trim(' ', '\'');
                    // Cuts off a parameter list stored inside the name. An opening parenthesis at
                    // index 0 is left alone because idx must be above zero, so "(x)" stays as it
                    // is.
                    var idx = sign.IndexOf("(");
                    if (idx > 0)
                        sign = sign.Substring(0, idx).Trim();
                }
                StringBuilder sb = new StringBuilder();
                if (!replyShown && !isEmpty(attr))
                {
                    sb.Append(attr).Append("=");
                }
                if (!isEmpty(sign))
                {
                    sb.Append(sign);
                } else
                {
                    // A message with arguments but no name still gets a placeholder name, so the
                    // text keeps the name(args) form.
                    sb.Append(MessageSignatureHelper.undefined);
                }
                sb.Append("(");
                if (!isEmpty(args))
                {
                    sb.Append(args);
                }
                sb.Append(")");
                if (!replyShown && !isEmpty(ret))
                {
                    sb.Append(":").Append(ret);
                }
                if (!isEmpty(comm))
                {
                    sb.Append(" //").Append(comm);
                }
                return sb.ToString();
            }
        }

        private bool isEmpty(string str)
        {
            return str == null || str.Trim().Length == 0;
        }

        /// <summary>
        /// Only the first match of the pattern is used. A named group that took no part in the
        /// match yields an empty string from Result, so that property is written as empty. When
        /// nothing matches, no property changes and an error box with resource texts is shown
        /// instead.
        /// </summary>
        internal void ParseInputString1(string input, Reference message)
        {
            Regex r = new Regex(MessageSignatureHelper.signaturePattern);

            Match m = r.Match(input);

            if (m.Success)
            {
                string attr = m.Result("${attr}");
                string sign = m.Result("${sign}");
                string args = m.Result("${args}");
                string ret = m.Result("${ret}");
                string comm = m.Result("${comm}");
                setParsedValues(message, attr, sign, args, ret, comm);
            }
            else
            {
                string capt = ResourcesAccess.ResManager.CallerResourceProvider().GetString("Error.IncorrectSignature.Caption");
                string text = ResourcesAccess.ResManager.CallerResourceProvider().GetString("Error.IncorrectSignature.Text");
                MessageBox.Show ( text, capt ) ;
            }
        }

        /// <summary>
        /// Virtual so that a subclass can write the parsed parts through its own command. Running
        /// it through the command processor makes the edit undoable.
        /// </summary>
        internal virtual void setParsedValues(Reference message, string attr, string sign, string args, string ret, string comm)
        {
            CommandProcessorAccess.CommandProcessor.ExecuteUndoableCommand(new MessagePropertyCommand(message, attr, sign, args, ret, comm));
        }

        //Command to update properties
        private class MessagePropertyCommand : Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace.InplaceUtils.BaseCommand
        {
            private string myAttr;
            private string mySign;
            private string myArgs;
            private string myRet;
            private string myComm;
            
            internal MessagePropertyCommand(Reference reference, string attr, string sign, string args, string ret, string comm)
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
                // The properties are set in this order. A VetoException on one leaves the earlier
                // ones written and the later ones unset, and the command then returns normally.
                try
                {
                    ((PropertyMap)myElement).setPropertyValue("attribute", myAttr);
                    ((PropertyMap)myElement).setPropertyValue("signalOrOperationName", mySign);
                    ((PropertyMap)myElement).setPropertyValue("_messageArguments", myArgs);
                    ((PropertyMap)myElement).setPropertyValue("returnValue", myRet);
                    ((PropertyMap)myElement).setPropertyValue("call_commentary", myComm);
                }
                catch (VetoException ex)
                {
                    //ignore
                }
            }
        }

        /// <summary>
        /// Creates the single shared helper on first access. ReturnLinkInplaceHelper hides this
        /// property with its own separate instance.
        /// </summary>
        internal static MessageLinkInplaceHelper Instance
		{
			get
			{
				if (inst == null)
				{
					inst = new MessageLinkInplaceHelper();
				}
				return inst;
			}
		}
    }
}
