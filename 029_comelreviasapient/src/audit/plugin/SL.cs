/*
 * Reports string literal expressions, skipping literals that sit under a const variable
 * declaration, in methods named in a configured list, or in macros. setParameters reads the
 * whitespace and digit flags, an optional suppression pattern and the method-name list, and
 * visitLiteralExpression filters each literal through them. When the suppression pattern contains
 * '?', literalIndex and prevLiteral number the literals that carry a trailing comment on the same
 * line of the same compilation unit. That number is substituted into the pattern, so the numbering
 * follows the order in which literals are visited.
 */
using System;

using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core;
using Elrevia.Together.InternalAPI.Util;

namespace com.elrevia.sapient.audit.plugin
{
	public class SL:AuditRuleImpl
	{
		private bool ignoreSpaces;
		private bool ignoreDigits;
		private System.String suppressionComment;
		
		// state:
		private int literalIndex;
		private AptLiteralExpression prevLiteral;
		
		/// <summary>
		/// Filled from the ids of the "generated-list" parameter; it is rebuilt on every
		/// setParameters call.
		/// </summary>
		private Hashset notCheckedMethods;

		public SL():base(EXPRESSION_GRP)
		{
		}
		
		public override void  setParameters(IParameterRegistry registry)
		{
			ignoreSpaces = registry.getBooleanValue("Ignore white spaces", false);
			ignoreDigits = registry.getBooleanValue("Ignore digits", false);
			suppressionComment = registry.getStringValue("Suppression comment", null);
			notCheckedMethods = new Hashset();
			IListParameter mList = (IListParameter)registry.getParameter("generated-list", IParameter_Fields.LIST_PARAMETER);
			if (mList != null)
			{
				IParameter[] mParams = mList.getParameters(false);
				for (int i = 0; i < mParams.Length; i++)
				{
					notCheckedMethods.Add(mParams[i].Id);
				}
			}
		}
		
		/// <summary>
		/// Climbs past all enclosing expressions to the first non-expression ancestor. It returns
		/// true only when that ancestor is a variable declaration whose modifiers include the const
		/// bit.
		/// </summary>
		private static bool isResourceString(AptLiteralExpression literal)
		{
			AptObject parent = literal.getParent();
			if (parent is AptExpression)
			{
				while (parent is AptExpression)
				{
					parent = parent.getParent();
				}
			}
			if (parent is AptDeclaration)
			{
				AptDeclaration parentDecl = (AptDeclaration) parent;
				return parentDecl.Kind == AptDeclaration_Fields.VARIABLE && (parentDecl.Modifiers & AptDeclaration_Fields.CONST_MOD) == AptDeclaration_Fields.CONST_MOD;
			}
			return false;
		}

		public override void  visitLiteralExpression(AptLiteralExpression literal)
		{
            AptMethod method = literal.DeclaringMethod;
            // Matching is by method name only, so every overload with a listed name is skipped.
            if (method != null && notCheckedMethods.Contains(method.Name))
            {
                return ;
            }
            // do not check macros
            if (literal.isMacro())
            {
                return ;
            }
            if (literal.Kind == AptExpression_Fields.LITERAL_STRING && !isResourceString(literal))
            {
                System.String val = literal.StringValue;
                if (this.suppressionComment != null)
                {
                    // check comments
                    AptComment comment = literal.CommentAfter;
                    if (comment != null)
                    {
                        System.String content = comment.Content;
                        System.String str = this.suppressionComment;
                        int index = this.suppressionComment.IndexOf((System.Char) '?');
                        if (index >= 0)
                        {
                            // The counter restarts on a new line or a new compilation unit. For
                            // example, with pattern "skip?", the second literal on a line must be
                            // followed by a comment containing "skip2".
                            if (prevLiteral == null || prevLiteral.CompilationUnit != literal.CompilationUnit || prevLiteral.Position.StartLine != literal.Position.StartLine)
                            {
                                literalIndex = 0;
                            }
                            literalIndex++;
                            str = this.suppressionComment.Substring(0, (index) - (0)) + literalIndex + this.suppressionComment.Substring(index + 1);
                        }
                        if (content.IndexOf((System.String) (str)) >= 0)
                        {
                            prevLiteral = literal;
                            return ;
                        }
                    }
                }
                if (val.Length >= 2 && val[0] == '"' && val[val.Length - 1] == '"')
                {
                    // Strips one pair of surrounding quotes, so a value of "ab" wrapped in quotes
                    // becomes ab.
                    val = val.Substring(1, (val.Length - 1) - (1));
                }
                // special char sequences '\n' in Java '\r\n' in .Net
                if (!(val.Length == 1 && literal.Language == AptElement_Fields.DOT_NET))
                {
                    if (val.Length > 0)
                    {
                        // Reports at most once, at the first character that survives the filters.
                        // With both flags on, " 12 " is not reported but " 1a" is.
                        for (int i = 0; i < val.Length; i++)
                        {
                            if ((!ignoreSpaces || !System.Char.IsWhiteSpace(val[i])) && (!ignoreDigits || !System.Char.IsDigit(val[i])))
                            {
                                message(literal, "AuditSL.1");
                                break;
                            }
                        }
                    }
                    else if (!ignoreSpaces)
                    {
                        message(literal, "AuditSL.1");
                    }
                }
                prevLiteral = literal;
            }
		}
	}
}
