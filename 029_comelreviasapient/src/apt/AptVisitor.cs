using System;
namespace com.elrevia.sapient.apt
{
	/// <summary>
	/// A base class for visiting APT. Derived classes may overwrite
	/// particular visit* methods in order to handle APT subtrees.
	/// </summary>
	public class AptVisitor
	{
		/// <summary> Type of languages being visited.</summary>
		virtual public int SupportedLanguages
		{
			get
			{
				// The value is a bit mask of languages; derived visitors such as AuditRule replace
				// it with the mask they were configured with.
				return 55;
			}
			
		}
		/// <summary>Visits any APT object.</summary>
		virtual public void  visit(AptObject obj)
		{
		}
		
		/// <summary> Visits an array of expressions.
		/// 
		/// </summary>
		/// <seealso cref="AptVisitor.visit">
		/// </seealso>
		/// <seealso cref="AptVisitor.visitExpression">
		/// </seealso>
		public virtual void  visitExpressions(AptExpression[] exprs)
		{
			// A null array is treated as empty, so callers may pass an absent child list without
			// checking it.
			if (exprs == null)
				return ;
			
			for (int i = 0; i < exprs.Length; i++)
			{
				// Each element goes through visitExpression, so an override there sees every
				// element, and null elements are passed on unchanged.
				visitExpression(exprs[i]);
			}
		}
		
		/// <summary> Visits an array of declarations.
		/// 
		/// </summary>
		/// <seealso cref="AptVisitor.visit">
		/// </seealso>
		/// <seealso cref="AptVisitor.visitDeclaration">
		/// </seealso>
		public virtual void  visitDeclarations(AptDeclaration[] decls)
		{
			if (decls == null)
				return ;
			
			for (int i = 0; i < decls.Length; i++)
			{
				// Each element goes through visitDeclaration, so one override catches declarations
				// of every kind listed here.
				visitDeclaration(decls[i]);
			}
		}
		
		/// <summary> Visits an array of statements.
		/// 
		/// </summary>
		/// <seealso cref="AptVisitor.visit">
		/// </seealso>
		/// <seealso cref="AptVisitor.visitStatement">
		/// </seealso>
		public virtual void  visitStatements(AptStatement[] stmts)
		{
			if (stmts == null)
				return ;
			
			for (int i = 0; i < stmts.Length; i++)
			{
				// Each element goes through visitStatement, which is the single hook for statement
				// arrays.
				visitStatement(stmts[i]);
			}
		}
		
		/// <summary> Visits an array of APT objects that are not of expected type.
		/// 
		/// </summary>
		/// <seealso cref="AptVisitor.visit">
		/// </seealso>
		public virtual void  visit(AptObject[] arr)
		{
			if (arr == null)
				return ;
			
			for (int i = 0; i < arr.Length; i++)
			{
				// Elements go to the general visit(AptObject), because this overload is used for
				// objects that are not of an expected type.
				visit(arr[i]);
			}
		}
		
		/// <summary> Visits an expression.
		/// 
		/// </summary>
		/// <seealso cref="AptExpression">
		/// </seealso>
		public virtual void  visitExpression(AptExpression expr)
		{
			// Every specialised visit method ends up here and then in visit(AptObject), so
			// overriding one level catches all the kinds below it.
			visit(expr);
		}
		
		/// <summary> Visits a statement.
		/// 
		/// </summary>
		/// <seealso cref="AptStatement">
		/// </seealso>
		public virtual void  visitStatement(AptStatement stmt)
		{
			visit(stmt);
		}
		
		/// <summary> Visits an "self" expression.
		/// 
		/// </summary>
		/// <seealso cref="AptSelfExpression">
		/// </seealso>
		public virtual void  visitSelfExpression(AptSelfExpression expr)
		{
			visitExpression(expr);
		}
		
		/// <summary> Visits a cast expression.
		/// 
		/// </summary>
		/// <seealso cref="AptCastExpression">
		/// </seealso>
		public virtual void  visitCastExpression(AptCastExpression x)
		{
			visitExpression(x);
		}
		
		/// <summary> Visits an array access expression.
		/// 
		/// </summary>
		/// <seealso cref="AptArrayAccessExpression">
		/// </seealso>
		public virtual void  visitArrayAccessExpression(AptArrayAccessExpression x)
		{
			// Array access is routed as an access expression, so visitAccessExpression also sees
			// it before visitExpression.
			visitAccessExpression(x);
		}
		
		/// <summary> Visits an indirect access expression.
		/// 
		/// </summary>
		/// <seealso cref="AptIndirectExpression">
		/// </seealso>
		public virtual void  visitIndirectExpression(AptIndirectExpression x)
		{
			visitAccessExpression(x);
		}
		
		/// <summary> Visits an array creation expression.
		/// 
		/// </summary>
		/// <seealso cref="AptArrayCreationExpression">
		/// </seealso>
		public virtual void  visitArrayCreationExpression(AptArrayCreationExpression x)
		{
			visitExpression(x);
		}
		
		/// <summary> Visits an array initialization expression.
		/// 
		/// </summary>
		/// <seealso cref="AptArrayInitializerExpression">
		/// </seealso>
		public virtual void  visitArrayInitializerExpression(AptArrayInitializerExpression x)
		{
			visitExpression(x);
		}
		
		/// <summary> Visits a range expression.
		/// 
		/// </summary>
		/// <seealso cref="AptRangeExpression">
		/// </seealso>
		public virtual void  visitRangeExpression(AptRangeExpression x)
		{
			visitExpression(x);
		}
		
		/// <summary> Visits an assert statement.
		/// 
		/// </summary>
		/// <seealso cref="AptAssertStatement">
		/// </seealso>
		public virtual void  visitAssertStatement(AptAssertStatement x)
		{
			visitStatement(x);
		}
		
		/// <summary> Visits an assignment expression.
		/// 
		/// </summary>
		/// <seealso cref="AptAssignmentExpression">
		/// </seealso>
		public virtual void  visitAssignmentExpression(AptAssignmentExpression x)
		{
			// Assignment is routed as a binary expression; an override of visitBinaryExpression
			// therefore also sees assignments.
			visitBinaryExpression(x);
		}
		
		/// <summary> Visits a attribute.
		/// 
		/// </summary>
		/// <seealso cref="AptAttribute">
		/// </seealso>
		public virtual void  visitAttribute(AptAttribute x)
		{
			visit(x);
		}
		
		/// <summary> Visits a binary expression.
		/// 
		/// </summary>
		/// <seealso cref="AptBinaryExpression">
		/// </seealso>
		public virtual void  visitBinaryExpression(AptBinaryExpression x)
		{
			visitExpression(x);
		}
		
		/// <summary> Visits a branch statement.
		/// 
		/// </summary>
		/// <seealso cref="AptBranchStatement">
		/// </seealso>
		public virtual void  visitBranchStatement(AptBranchStatement x)
		{
			visitStatement(x);
		}
		
		/// <summary> Visits a particular switch case label.
		/// 
		/// </summary>
		/// <seealso cref="AptCaseLabel">
		/// </seealso>
		/// <seealso cref="AptSwitchGroup.getCaseLabels">
		/// </seealso>
		public virtual void  visitCaseLabel(AptCaseLabel x)
		{
			visit(x);
		}
		
		/// <summary> Visits a try statement's catch-clause.
		/// 
		/// </summary>
		/// <seealso cref="AptCatchClause">
		/// </seealso>
		/// <seealso cref="AptTryStatement.getCatchClauses">
		/// </seealso>
		public virtual void  visitCatchClause(AptCatchClause x)
		{
			visit(x);
		}
		
		/// <summary> Visits a class.
		/// 
		/// </summary>
		/// <seealso cref="AptClass">
		/// </seealso>
		public virtual void  visitClass(AptClass x)
		{
			visitDeclaration(x);
		}
		
		/// <summary> Visits a compilation unit (file).
		/// 
		/// </summary>
		/// <seealso cref="AptCompilationUnit">
		/// </seealso>
		public virtual void  visitCompilationUnit(AptCompilationUnit x)
		{
			visitDeclaration(x);
		}
		
		/// <summary> Visits a compound statement.
		/// 
		/// </summary>
		/// <seealso cref="AptCompoundStatement">
		/// </seealso>
		public virtual void  visitCompoundStatement(AptCompoundStatement x)
		{
			visitStatement(x);
		}
		
		/// <summary> Visits a conditional expression.
		/// 
		/// </summary>
		/// <seealso cref="AptConditionalExpression">
		/// </seealso>
		public virtual void  visitConditionalExpression(AptConditionalExpression x)
		{
			visitExpression(x);
		}
		
		/// <summary> Visits an anonymous constructor invocation expression.
		/// 
		/// </summary>
		/// <seealso cref="AptConstructorInvocationExpression">
		/// </seealso>
		public virtual void  visitConstructorInvocationExpression(AptConstructorInvocationExpression x)
		{
			// Routed as a method call, which in turn is routed as an access expression, before it
			// reaches visitExpression.
			visitMethodCallExpression(x);
		}
		
		/// <summary> Visits a declaration.
		/// 
		/// </summary>
		/// <seealso cref="AptDeclaration">
		/// </seealso>
		public virtual void  visitDeclaration(AptDeclaration x)
		{
			visit(x);
		}
		
		/// <summary> Visits a declaration statement.
		/// 
		/// </summary>
		/// <seealso cref="AptDeclarationStatement">
		/// </seealso>
		public virtual void  visitDeclarationStatement(AptDeclarationStatement x)
		{
			visitStatement(x);
		}
		
		/// <summary> Visits an enum.
		/// 
		/// </summary>
		/// <seealso cref="AptEnum">
		/// </seealso>
		public virtual void  visitEnum(AptEnum x)
		{
			visitDeclaration(x);
		}
		
		/// <summary> Visits an expression statement.
		/// 
		/// </summary>
		/// <seealso cref="AptExpressionStatement">
		/// </seealso>
		public virtual void  visitExpressionStatement(AptExpressionStatement x)
		{
			visitStatement(x);
		}
		
		/// <summary> Visits an acess expression.
		/// 
		/// </summary>
		/// <seealso cref="AptAccessExpression">
		/// </seealso>
		public virtual void  visitAccessExpression(AptAccessExpression x)
		{
			visitExpression(x);
		}
		
		/// <summary> Visits a foreach loop.
		/// 
		/// </summary>
		/// <seealso cref="AptForeachStatement">
		/// </seealso>
		public virtual void  visitForeachStatement(AptForeachStatement x)
		{
			// A foreach is routed through visitLoopStatement, so an override there sees it as well
			// as plain loops.
			visitLoopStatement(x);
		}
		
		/// <summary> Visits an if statement.
		/// 
		/// </summary>
		/// <seealso cref="AptIfStatement">
		/// </seealso>
		public virtual void  visitIfStatement(AptIfStatement x)
		{
			// If statements go only to visitStatement; DCCB overrides this method to compare the
			// two branches.
			visitStatement(x);
		}
		
		/// <summary> Visits an empty statement.
		/// 
		/// </summary>
		/// <seealso cref="AptEmptyStatement">
		/// </seealso>
		public virtual void  visitEmptyStatement(AptEmptyStatement x)
		{
			visitStatement(x);
		}
		
		/// <summary> Visits an import declaration.
		/// 
		/// </summary>
		/// <seealso cref="AptImport">
		/// </seealso>
		public virtual void  visitImport(AptImport x)
		{
			visit(x);
		}
		
		/// <summary> Visits an instanceOf expression.
		/// 
		/// </summary>
		/// <seealso cref="AptInstanceofExpression">
		/// </seealso>
		public virtual void  visitInstanceofExpression(AptInstanceofExpression x)
		{
			visitExpression(x);
		}
		
		/// <summary> Visits a label.
		/// 
		/// </summary>
		/// <seealso cref="AptLabel">
		/// </seealso>
		public virtual void  visitLabel(AptLabel x)
		{
			visit(x);
		}
		
		/// <summary> Visits a literal expression.
		/// 
		/// </summary>
		/// <seealso cref="AptLiteralExpression">
		/// </seealso>
		public virtual void  visitLiteralExpression(AptLiteralExpression x)
		{
			visitExpression(x);
		}
		
		/// <summary> Visits a loop.
		/// 
		/// </summary>
		/// <seealso cref="AptLoopStatement">
		/// </seealso>
		public virtual void  visitLoopStatement(AptLoopStatement x)
		{
			visitStatement(x);
		}
		
		/// <summary> Visits a method.
		/// 
		/// </summary>
		/// <seealso cref="AptMethod">
		/// </seealso>
		public virtual void  visitMethod(AptMethod x)
		{
			// Methods are routed as declarations; DC overrides this method to collect method
			// bodies.
			visitDeclaration(x);
		}
		
		/// <summary> Visits a method call expression.
		/// 
		/// </summary>
		/// <seealso cref="AptMethodCallExpression">
		/// </seealso>
		public virtual void  visitMethodCallExpression(AptMethodCallExpression x)
		{
			visitAccessExpression(x);
		}
		
		/// <summary> Visits a model.
		/// 
		/// </summary>
		/// <seealso cref="AptModel">
		/// </seealso>
		public virtual void  visitModel(AptModel x)
		{
			visitDeclaration(x);
		}
		
		/// <summary> Visits an access modifier.
		/// 
		/// </summary>
		/// <seealso cref="AptModifier">
		/// </seealso>
		/// <seealso cref="AptModifier_Fields.ACCESS_PUBLIC">
		/// </seealso>
		/// <seealso cref="AptModifier_Fields.ACCESS_PROTECTED">
		/// </seealso>
		/// <seealso cref="AptModifier_Fields.ACCESS_PRIVATE">
		/// </seealso>
		/// <seealso cref="AptModifier_Fields.ACCESS_DEFAULT">
		/// </seealso>
		public virtual void  visitModifier(AptModifier x)
		{
			visit(x);
		}
		
		/// <summary> Visits an object creation expression.
		/// 
		/// </summary>
		/// <seealso cref="AptObjectCreationExpression">
		/// </seealso>
		public virtual void  visitObjectCreationExpression(AptObjectCreationExpression x)
		{
			// Object creation is routed as a method call, then as an access expression.
			visitMethodCallExpression(x);
		}
		
		/// <summary> Visits a package.
		/// 
		/// </summary>
		/// <seealso cref="AptPackage">
		/// </seealso>
		public virtual void  visitPackage(AptPackage x)
		{
			visitDeclaration(x);
		}
		
		/// <summary> Visits a property.
		/// 
		/// </summary>
		/// <seealso cref="AptProperty">
		/// </seealso>
		public virtual void  visitProperty(AptProperty x)
		{
			visitDeclaration(x);
		}
		
		/// <summary> Visits a return statement.
		/// 
		/// </summary>
		/// <seealso cref="AptReturnStatement">
		/// </seealso>
		public virtual void  visitReturnStatement(AptReturnStatement x)
		{
			visitStatement(x);
		}
		
		/// <summary> Visits a switch group for a particular case label.
		/// 
		/// </summary>
		/// <seealso cref="AptSwitchGroup">
		/// </seealso>
		/// <seealso cref="AptSwitchStatement.getSwitchGroups">
		/// </seealso>
		public virtual void  visitSwitchGroup(AptSwitchGroup x)
		{
			visit(x);
		}
		
		/// <summary> Visits a switch statement.
		/// 
		/// </summary>
		/// <seealso cref="AptSwitchStatement">
		/// </seealso>
		public virtual void  visitSwitchStatement(AptSwitchStatement x)
		{
			visitStatement(x);
		}
		
		/// <summary> Visits a synchronized block.
		/// 
		/// </summary>
		/// <seealso cref="AptSynchronizedStatement">
		/// </seealso>
		public virtual void  visitSynchronizedStatement(AptSynchronizedStatement x)
		{
			visitStatement(x);
		}
		
		/// <summary> Visits a with block.
		/// 
		/// </summary>
		/// <seealso cref="AptWithStatement">
		/// </seealso>
		public virtual void  visitWithStatement(AptWithStatement x)
		{
			visitStatement(x);
		}
		
		/// <summary> Visits a throw statement.
		/// 
		/// </summary>
		/// <seealso cref="AptThrowStatement">
		/// </seealso>
		public virtual void  visitThrowStatement(AptThrowStatement x)
		{
			visitStatement(x);
		}
		
		/// <summary> Visits a try-catch-finally block.
		/// 
		/// </summary>
		/// <seealso cref="AptTryStatement">
		/// </seealso>
		public virtual void  visitTryStatement(AptTryStatement x)
		{
			visitStatement(x);
		}
		
		/// <summary> Visits a type.
		/// 
		/// </summary>
		/// <seealso cref="AptType">
		/// </seealso>
		public virtual void  visitType(AptType x)
		{
			visit(x);
		}
		
		/// <summary> Visits an unary expression.
		/// 
		/// </summary>
		/// <seealso cref="AptUnaryExpression">
		/// </seealso>
		public virtual void  visitUnaryExpression(AptUnaryExpression x)
		{
			visitExpression(x);
		}
		
		/// <summary> Visits a using statement (C#).
		/// 
		/// </summary>
		/// <seealso cref="AptUsingStatement">
		/// </seealso>
		public virtual void  visitUsingStatement(AptUsingStatement x)
		{
			visitStatement(x);
		}
		
		/// <summary> Visits a variable.
		/// 
		/// </summary>
		/// <seealso cref="AptVariable">
		/// </seealso>
		public virtual void  visitVariable(AptVariable x)
		{
			visitDeclaration(x);
		}
		
		/// <summary> Visits a variable access expression.
		/// 
		/// </summary>
		/// <seealso cref="AptVariableAccessExpression">
		/// </seealso>
		public virtual void  visitVariableAccessExpression(AptVariableAccessExpression x)
		{
			visitAccessExpression(x);
		}
	}
}
