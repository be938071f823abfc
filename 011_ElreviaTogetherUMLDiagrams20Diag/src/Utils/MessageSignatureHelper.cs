/*
 * Builds regular-expression pattern strings once, when the type is first used, for checking and
 * splitting message text.
 */
using System;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils
{
	internal class MessageSignatureHelper
	{
		//these regular expressions are used for loading message edit
		internal static String signalOrOperationPattern;
		internal static String identificatorPattern;
		internal static String signaturePattern;
	
		internal static String undefined;
		private static String ident;
		private static String signature;

		static MessageSignatureHelper()
		{
			undefined = "<" + Elrevia.Together.OpenAPI3.Resources.ResourcesAccess.ResManager.CallerResourceProvider().GetString("Viewmap.Message.UndefinedSignature") + ">";
			
			// Any single character except ( ) [ ] < > = * : and /.
			ident = "[^\\(\\)\\[\\]\\<\\>\\=\\*\\:\\/]";

			// A signature is a run of identifier characters, the localized undefined placeholder
			// in angle brackets, or a lone asterisk.
			signature = "((" + ident + "+)|(" + undefined + ")|\\*)";

			signalOrOperationPattern = "^" + signature + "?$";
			identificatorPattern = "^" + ident + "?$";
			
			String attr = "((?<attr>(" + ident + "+))=)"; 
			String sign = "(?<sign>(" + signature + "))";
			String args = "(\\((?<args>(" + ident + "*))\\))";
			String ret  = "(:(?<ret>(" + ident + "+)))";
			String comm = "(\\/{2}(?<comm>(.*)))";

			String wildcards = @"\s*";        
			
			// Optional parts in a fixed order, with named groups and whitespace allowed between
			// them: "r=get(a):int//c" yields attr r, sign get, args a, ret int and comm c.
			System.Text.StringBuilder signPattern = new System.Text.StringBuilder(@"^");

			signPattern.Append(attr).Append(@"?").Append(wildcards);
			signPattern.Append(sign).Append(@"?").Append(wildcards);
			signPattern.Append(args).Append(@"?").Append(wildcards);
			signPattern.Append(ret).Append(@"?").Append(wildcards);
			signPattern.Append(comm).Append(@"?");
			signPattern.Append("$");
			
			signaturePattern = signPattern.ToString(); 
    
		}
	}
}
