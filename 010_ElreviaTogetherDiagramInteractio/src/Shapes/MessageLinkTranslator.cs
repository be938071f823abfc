/*
 * Converts between a message's properties and one editable line of the form "sn:*[iter][cond]
 * ret:={operation}(args)//label". getInplaceString builds that line from the reference's sequence
 * number and the entity's properties. parseDisplayString1 matches edited text against a pattern
 * that the static constructor builds once. On a match it runs an undoable command that writes each
 * part back; on any failure it shows a message box. The resource text in undefined is used in both
 * directions: it is written when there is no operation but there is a return value or arguments,
 * and it is read back as an empty operation.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Text.RegularExpressions;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.SDA;
using Elrevia.Together.OpenAPI3.Commands;


using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
using Elrevia.Together.DiagramInteraction.Signature;

namespace Elrevia.Together.DiagramInteraction.Shapes
{
	internal class MessageLinkTranslator
	{
		internal static String undefined = ResourcesAccess.ResManager.CallerResourceProvider().GetString("MessageLinkViewmap.undefined");
		/// <summary>
		/// Matches one character that is none of the delimiters ( ) [ ] &lt; &gt; = * : / { }, so
		/// each free-text part stops at the next piece of syntax. Spaces are allowed.
		/// </summary>
		private static String ident = "[^\\(\\)\\[\\]\\<\\>\\=\\*\\:\\/\\{\\}]";
		/// <summary>
		/// A name or the undefined text, then optional parenthesised parameters, an optional
		/// ":type" and an optional trailing apostrophe.
		/// </summary>
		private static String signature = "((("+ident+"+)|("+undefined+"))(\\("+ident+"*\\))?(\\:"+ident+"+)?\\'?)";
		
		internal static String signaturePattern;
		/// <summary>
		/// The parts are all optional, must appear in a fixed order and may be separated by
		/// whitespace. For example, "1.2: *[i][ok] r:={run}(x)//note" yields sn "1.2", iter "i",
		/// cond "ok", ret "r", sign "run", args "x" and label "note".
		/// </summary>
		static MessageLinkTranslator()
		{
			String sn = @"((?<sn>\d+(\.\d+)*)\s*:)";
			String iter = @"(\*\[(?<iter>("+ident+@"+))\])";
			String cond = @"(\[(?<cond>("+ident+@"+))\])";
			String ret_counter = @"((?<ret>("+ident+@"+)):=)";
			String sign = @"(\{(?<sign>("+signature+@"))\})";
			String args = @"(\((?<args>("+ident+@"*))\))";
			// The label takes everything after "//" up to the end, including any further slashes.
			String label = @"(\/{2}(?<label>(.*)))";
			
			String s1 = @"\s*";
			StringBuilder sb = new StringBuilder("^");
			sb.Append(sn).Append("?").Append(s1);
			sb.Append(iter).Append("?").Append(s1);
			sb.Append(cond).Append("?").Append(s1);
			sb.Append(ret_counter).Append("?").Append(s1);
			sb.Append(sign).Append("?").Append(s1);
			sb.Append(args).Append("?").Append(s1);
			sb.Append(label).Append("?");
			sb.Append("$");
			
			signaturePattern = sb.ToString();
		}
		
		public static void parseDisplayString1(String display, Reference reference)
		{
			
			// The regex is rebuilt from the shared pattern string on every call.
			Regex r = new Regex(signaturePattern);

			Match m = r.Match(display);
			if(m.Success)
			{
				// A part that did not match comes back as an empty string. The command then clears
				// that property instead of keeping its old value.
				String sn = m.Result("${sn}");
				String iter = m.Result("${iter}");
				String cond = m.Result("${cond}");
				String ret = m.Result("${ret}");
				String sign = m.Result("${sign}");
				String args = m.Result("${args}");
				String label = m.Result("${label}");
				
				try
				{
					CommandProcessorAccess.CommandProcessor.ExecuteUndoableCommand(
						new MessagePropertyCommand(reference, sn, iter, cond, ret, sign, args, label));
				}
				catch (VetoException e)
				{
					String sCaption = ResourcesAccess.ResManager.CallerResourceProvider().GetString("Error.CannotSetProperty.Caption");
					MessageBox.Show(e.Message, sCaption);
				}

			}
			else
			{
				// Text that does not fit the grammar changes nothing and only shows the
				// incorrect-signature message.
				String sCaption = ResourcesAccess.ResManager.CallerResourceProvider().GetString("Error.IncorrectSignature.Caption");
				String sText = ResourcesAccess.ResManager.CallerResourceProvider().GetString("Error.IncorrectSignature.Text");
				MessageBox.Show(sText, sCaption);
			}
		}
		/// <summary>
		/// Undoable command that writes all parsed parts in one Execute. The base class receives
		/// the reference and its reference collection.
		/// </summary>
		private class MessagePropertyCommand : InplaceUtils.BaseCommand
		{
			private Reference myReference;
			private Entity myEntity;
			private string mySN;
			private string myIter;
			private string myCond;
			private string myRet;
			private string mySign;
			private string myArgs;
			private string myLabel;
			
			internal MessagePropertyCommand(Reference reference, string sn, string iter, string cond, string ret, string sign, string args, string label)
				: base(reference, reference.getReferenceCollection(), null, null)
			{
				myReference = reference;
				// The entity is captured at construction, so Execute writes to the entity the
				// reference pointed to at that moment.
				myEntity = myReference.getEntity();
				mySN = sn;
				myIter = iter;
				myCond = cond;
				myRet = ret;
				// Completes the undefined round trip: a sign equal to the placeholder is stored as
				// an empty operation.
				mySign = sign == undefined ? "" : sign;
				myArgs = args;
				myLabel = label;
			}
			
			
			public override void Execute()
			{
				
				myEntity.setPropertyValue("@Iteration", myIter);
				myEntity.setPropertyValue("$condition", myCond);
				myEntity.setPropertyValue("@Return", myRet);
				
				// The operation is written only when SignatureProcessor accepts it for this
				// entity. The other parts are written regardless.
				if (SignatureProcessor.Instance.CanSetSignatureUI(myEntity, mySign))
				{
					myEntity.setPropertyValue("@Operation", mySign);
				}
				
				myEntity.setPropertyValue("@Arguments", myArgs);
				myEntity.setPropertyValue("@label", myLabel);
				
				// The sequence number is stored on the reference, not on the entity. An empty
				// number is skipped, so deleting it from the text keeps the old value.
				if (!isEmpty(mySN)) {
					myReference.setPropertyValue("@SequenceNumber", mySN);
				}
			}
		}
		
		
		/// <summary>
		/// For example, sn "2", ret "r", args "x" and no operation produce "2: r:={" + undefined +
		/// "}(x)". Parsing that text turns the placeholder back into an empty operation.
		/// </summary>
		internal static String getInplaceString(Reference reference)
		{
			Entity message = reference.getEntity();
			
			String sn = reference.getPropertyValue("@SequenceNumber");
			String iter = message.getPropertyValue("@Iteration");
			String cond = message.getPropertyValue("$condition"); 
			String ret = message.getPropertyValue("@Return");
			String operation = message.getPropertyValue("@Operation");
			String args = message.getPropertyValue("@Arguments");
			String label = message.getPropertyValue("@label");
			
			StringBuilder sb = new StringBuilder();
			// The colon is written only when there is a sequence number.
			if (!isEmpty(sn)) {
				sb.Append(sn).Append(':');
			}
			
			if (!isEmpty(iter)) {
				sb.Append("*[").Append(iter).Append("]");
			}
			
			if (!isEmpty(cond)) {
				sb.Append("[").Append(cond).Append("]");
			}
			
			if (!isEmpty(ret)) {
				sb.Append(" ").Append(ret).Append(":=");
			}
			
			if (!isEmpty(operation)) {
				sb.Append("{").Append(operation).Append("}");
			} else if (!isEmpty(ret) || !isEmpty(args)) {
				sb.Append("{").Append(undefined).Append("}");
			}
			
			if (!isEmpty(args)) {
				sb.Append("(").Append(args).Append(")");
			}
			
			if (!isEmpty(label)) {
				sb.Append("//").Append(label);
			}
			
			return sb.ToString();
		}
		
		public static bool isEmpty(String str)
		{
			// Whitespace-only text counts as empty, just like null.
			return str == null || str.Trim().Length == 0;
		}
	}
	
}
