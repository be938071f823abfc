/*
 * Static facade that asks a globally registered RefactoringAutofixBridge to build source autofixes
 * and attaches them to audit messages. Until the write-only AutofixBridge property is set, every
 * helper returns at once, and createAddCommentAutofix returns null. Each void helper follows the
 * same order: check the bridge, ask it for an AutoFix built from the name and syntax nodes, and
 * add the fix to the message only when one comes back. A bridge that declines therefore leaves the
 * message unchanged. The bridge is a single static field shared by all callers.
 */
namespace com.elrevia.sapient.core.misc.audit
{
	using System;
	using com.elrevia.sapient.apt;
	using com.elrevia.sapient.core.plugin.audit;
	
	public class RefactoringAutofixFactory
	{
		/// <summary>
		/// Write-only. Setting it, or resetting it to null, switches every helper below on or off
		/// at once.
		/// </summary>
		public static RefactoringAutofixBridge AutofixBridge
		{
			set
			{
				ourAutofixBridge = value;
			}
			
		}

		private static RefactoringAutofixBridge ourAutofixBridge;
		
		/// <summary>
		/// The message is dereferenced only when a bridge exists and returns a fix, so a null
		/// message goes unnoticed while no bridge is set.
		/// </summary>
		public static void  changeStaticAccesToBase(IAuditMessage m, System.String autoFixName, AptExpression access, AptClass declaringClass)
		{
			if (ourAutofixBridge == null)
				return ;
			AutoFix autofix = ourAutofixBridge.createChangeStaticAccesToBaseAutofix(autoFixName, access, declaringClass);
			if (autofix != null)
			{
				m.addAutoFix(autofix);
			}
		}
		
		/// <summary>
		/// Same pattern; the expression and its declaration are passed to the bridge unchanged.
		/// </summary>
		public static void  changeAccesToStaticBase(IAuditMessage m, System.String autoFixName, AptExpression expression, AptDeclaration declaration)
		{
			if (ourAutofixBridge == null)
				return ;
			AutoFix autofix = ourAutofixBridge.createChangeAccesToStaticBaseAutofix(autoFixName, expression, declaration);
			if (autofix != null)
			{
				m.addAutoFix(autofix);
			}
		}
		
		/// <summary>
		/// Variable overload. toRemove and toAdd are passed through unchanged for the bridge to
		/// interpret.
		/// </summary>
		public static void  changeModifiers(IAuditMessage m, System.String autoFixName, AptVariable declaration, int toRemove, int toAdd)
		{
			if (ourAutofixBridge == null)
				return ;
			AutoFix autofix = ourAutofixBridge.createChangeModifiersAutofix(autoFixName, declaration, toRemove, toAdd);
			if (autofix != null)
			{
				m.addAutoFix(autofix);
			}
		}
		
		/// <summary>
		/// Same as the variable overload, but accepts any declaration.
		/// </summary>
		public static void  changeModifiers(IAuditMessage m, System.String autoFixName, AptDeclaration declaration, int toRemove, int toAdd)
		{
			if (ourAutofixBridge == null)
				return ;
			AutoFix autofix = ourAutofixBridge.createChangeModifiersAutofix(autoFixName, declaration, toRemove, toAdd);
			if (autofix != null)
			{
				m.addAutoFix(autofix);
			}
		}
		
		/// <summary>
		/// initValue and the constants array go straight to the bridge; nothing here checks the
		/// array.
		/// </summary>
		public static void  reEnumerate(IAuditMessage m, System.String autoFixName, int initValue, AptVariable[] constants)
		{
			if (ourAutofixBridge == null)
				return ;
			AutoFix autofix = ourAutofixBridge.createReEnumerateAutofix(autoFixName, initValue, constants);
			if (autofix != null)
			{
				m.addAutoFix(autofix);
			}
		}
		
		/// <summary>
		/// Asks for a single fix covering the whole expression array.
		/// </summary>
		public static void  addParentheses(IAuditMessage m, System.String autoFixName, AptExpression[] aptExpressions)
		{
			if (ourAutofixBridge == null)
				return ;
			AutoFix autofix = ourAutofixBridge.createAddParenthesesAutofix(autoFixName, aptExpressions);
			if (autofix != null)
			{
				m.addAutoFix(autofix);
			}
		}
		
		/// <summary>
		/// Removal overloads differ only in node type; both call createRemoveAutofix.
		/// </summary>
		public static void  remove(IAuditMessage m, System.String autoFixName, AptDeclaration declaration)
		{
			if (ourAutofixBridge == null)
				return ;
			AutoFix autofix = ourAutofixBridge.createRemoveAutofix(autoFixName, declaration);
			if (autofix != null)
			{
				m.addAutoFix(autofix);
			}
		}
		
		public static void  remove(IAuditMessage m, System.String autoFixName, AptVariable variable)
		{
			if (ourAutofixBridge == null)
				return ;
			AutoFix autofix = ourAutofixBridge.createRemoveAutofix(autoFixName, variable);
			if (autofix != null)
			{
				m.addAutoFix(autofix);
			}
		}
		
		public static void  addBraces(IAuditMessage m, System.String autoFixName, AptStatement stmt)
		{
			if (ourAutofixBridge == null)
				return ;
			AutoFix autofix = ourAutofixBridge.createAddBracesAutofix(autoFixName, stmt);
			if (autofix != null)
			{
				m.addAutoFix(autofix);
			}
		}
		
		/// <summary>
		/// The target type name is handed to the bridge as text.
		/// </summary>
		public static void  addCast(IAuditMessage m, System.String autoFixName, AptExpression expression, System.String fqName)
		{
			if (ourAutofixBridge == null)
				return ;
			AutoFix autofix = ourAutofixBridge.createAddCastAutofix(autoFixName, expression, fqName);
			if (autofix != null)
			{
				m.addAutoFix(autofix);
			}
		}
		
		/// <summary>
		/// Passes the cast expression together with the class for the bridge to build its
		/// replacement.
		/// </summary>
		public static void  replaceCast(IAuditMessage m, System.String autoFixName, AptCastExpression expression, AptClass declaringClass)
		{
			if (ourAutofixBridge == null)
				return ;
			AutoFix autofix = ourAutofixBridge.createReplaceCastAutofix(autoFixName, expression, declaringClass);
			if (autofix != null)
			{
				m.addAutoFix(autofix);
			}
		}
		
		public static void  replaceEQExpressionByEquals(IAuditMessage m, System.String autoFixName, AptBinaryExpression expr)
		{
			if (ourAutofixBridge == null)
				return ;
			AutoFix autofix = ourAutofixBridge.createReplaceEQExpressionByEqualsAutofix(autoFixName, expr);
			if (autofix != null)
			{
				m.addAutoFix(autofix);
			}
		}
		
		public static void  fixLongLiteralExpression(IAuditMessage m, System.String autoFixName, AptLiteralExpression expr)
		{
			if (ourAutofixBridge == null)
				return ;
			AutoFix autofix = ourAutofixBridge.createLongLiteralExpressionAutofix(autoFixName, expr);
			if (autofix != null)
			{
				m.addAutoFix(autofix);
			}
		}
		
		public static void  removeParentheses(IAuditMessage m, System.String autoFixName, AptExpression expr)
		{
			if (ourAutofixBridge == null)
				return ;
			AutoFix autofix = ourAutofixBridge.createRemoveParenthesesAutofix(autoFixName, expr);
			if (autofix != null)
			{
				m.addAutoFix(autofix);
			}
		}
		
		/// <summary>
		/// Unlike the other helpers, returns the fix instead of attaching it, so the caller chooses
		/// where it goes. The result is null when no bridge is set or when the bridge declines.
		/// </summary>
		public static AutoFix createAddCommentAutofix(System.String autoFixName, AptPosition pos, System.String text)
		{
			if (ourAutofixBridge == null)
				return null;
			return ourAutofixBridge.createAddCommentAutofix(autoFixName, pos, text);
		}
		
		/// <summary>
		/// The naming helpers pass only the declaration, plus a prefix for addFieldPrefixAutofix,
		/// so the new name is worked out inside the bridge.
		/// </summary>
		public static void  toUpperCaseFieldAutofix(IAuditMessage m, System.String autoFixName, AptVariable variable)
		{
			if (ourAutofixBridge == null)
				return ;
			AutoFix autofix = ourAutofixBridge.createUpperCaseFieldAutofix(autoFixName, variable);
			if (autofix != null)
			{
				m.addAutoFix(autofix);
			}
		}
		
		public static void  addFieldPrefixAutofix(IAuditMessage m, System.String autoFixName, AptVariable variable, System.String prefix)
		{
			if (ourAutofixBridge == null)
				return ;
			AutoFix autofix = ourAutofixBridge.createAddFieldPrefixAutofix(autoFixName, variable, prefix);
			if (autofix != null)
			{
				m.addAutoFix(autofix);
			}
		}
		
		/// <summary>
		/// Accepts any declaration, not only variables, as does toPascalStyleAutofix.
		/// </summary>
		public static void  toCamelStyleAutofix(IAuditMessage m, System.String autoFixName, AptDeclaration variable)
		{
			if (ourAutofixBridge == null)
				return ;
			AutoFix autofix = ourAutofixBridge.createToCamelStyleAutofix(autoFixName, variable);
			if (autofix != null)
			{
				m.addAutoFix(autofix);
			}
		}
		
		public static void  toPascalStyleAutofix(IAuditMessage m, System.String autoFixName, AptDeclaration variable)
		{
			if (ourAutofixBridge == null)
				return ;
			AutoFix autofix = ourAutofixBridge.createToPascalStyleAutofix(autoFixName, variable);
			if (autofix != null)
			{
				m.addAutoFix(autofix);
			}
		}
	}
}
