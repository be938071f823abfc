/*
 * Factory contract for AutoFix objects that apply one source change each through a refactoring.
 * Every method takes the fix's display name first, followed by the APT nodes the change targets
 * and any values the change needs, such as a prefix, a comment text or a type name.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core.plugin.audit;

namespace com.elrevia.sapient.core.misc.audit
{
	/**
	 * Creates auto fixes which are carried out by refactorings.
	 */
	public interface RefactoringAutofixBridge
	{
		AutoFix createChangeStaticAccesToBaseAutofix(string autoFixName, AptExpression access, AptClass declaringClass);
		AutoFix createChangeAccesToStaticBaseAutofix(string autoFixName, AptExpression expression, AptDeclaration declaration);
		/// <summary>
		/// The overloads differ only in the target, a variable or any declaration; toRemove and
		/// toAdd are the modifier values to drop and to add.
		/// </summary>
		AutoFix createChangeModifiersAutofix(string autoFixName, AptVariable declaration, int toRemove, int toAdd);
		AutoFix createChangeModifiersAutofix(string autoFixName, AptDeclaration cls, int toRemove, int toAdd);
		/// <summary>
		/// initValue is the first value used when the given constants are numbered again.
		/// </summary>
		AutoFix createReEnumerateAutofix(string autoFixName, int initValue, AptVariable[] constants);
		AutoFix createAddParenthesesAutofix(string autoFixName, AptExpression[] aptExpressions);
		AutoFix createRemoveAutofix(string autoFixName, AptDeclaration declaration);
		AutoFix createRemoveAutofix(string autoFixName, AptVariable variable);
		AutoFix createAddBracesAutofix(string autoFixName, AptStatement stmt);
		AutoFix createAddCastAutofix(string autoFixName, AptExpression expression, string fqName);
		AutoFix createReplaceEQExpressionByEqualsAutofix(string autoFixName, AptBinaryExpression expr);
		/// <summary>
		/// The cast's new target type is given either as a fully-qualified name string or as an
		/// AptClass.
		/// </summary>
		AutoFix createReplaceCastAutofix(string autoFixName, AptCastExpression expression, string fqName);
		AutoFix createReplaceCastAutofix(string autoFixName, AptCastExpression expression, AptClass aptClass);
		AutoFix createLongLiteralExpressionAutofix(string autoFixName, AptLiteralExpression expr);
		AutoFix createRemoveParenthesesAutofix(string autoFixName, AptExpression expr);
		AutoFix createAddCommentAutofix(string autoFixName, AptPosition pos, string text);
		AutoFix createUpperCaseFieldAutofix(string autoFixName, AptVariable variable);
		AutoFix createAddFieldPrefixAutofix(string autoFixName, AptVariable variable, string prefix);
		AutoFix createToCamelStyleAutofix(string autoFixName, AptDeclaration declaration);
		AutoFix createToPascalStyleAutofix(string autoFixName, AptDeclaration declaration);
	}
}
