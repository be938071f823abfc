/*
 * Reports explicit casts that repeat the instance-of test of an enclosing if statement. Three
 * visitors find candidate casts: in return statements, in assignments to non-builtin locals, and
 * in initializers of non-builtin locals. check climbs from the holder to the enclosing if
 * statement. It then compares the condition's tested expression and type with the cast's operand
 * and target type.
 */
using System;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;


namespace com.elrevia.sapient.audit.plugin {

public class USEAS:AuditRuleImpl
{


public USEAS():base(STATEMENT_GRP | EXPRESSION_GRP | DECLARATION_GRP) {
}


public override
void visitReturnStatement(AptReturnStatement ret)
{
  AptExpression expr = ret.ReturnExpression;
  if(expr is AptCastExpression) {
	AptCastExpression cast = (AptCastExpression)expr;
	AptExpression operand = cast.Operand;
	if(!cast.ImplicitCast &&
	   operand is AptVariableAccessExpression) {
	  check(cast,expr);
	}
  }
}

public override
void visitAssignmentExpression(AptAssignmentExpression expr)
{
  AptExpression left  = expr.LeftOperand;
  AptExpression right = expr.RightOperand;
  if(right is AptCastExpression && left is AptVariableAccessExpression) {
	AptCastExpression cast  = (AptCastExpression)right;
	AptVariable       var   = ((AptVariableAccessExpression)left).Variable;
	// Only assignments to local variables of non-builtin type are considered.
	if(!cast.ImplicitCast && var.LocalVariable &&
       !var.getType().BuitlinType) {
	  check(cast,expr);
	}
  }
}

public override
void visitVariable(AptVariable var)
{
  if(var.LocalVariable && !var.getType().BuitlinType) {
	AptExpression init = var.InitValue;
	if(init is AptCastExpression) {
	  check((AptCastExpression)init, var);
	}
  }
}

private
void check(AptCastExpression cast, AptObject holder)
{
  // Compound statements are climbed, so a cast inside nested blocks of the then branch still
  // matches. curo ends as the branch statement and scope as its owner.
  AptObject curo = holder.getParent();
  AptObject scope = curo.getParent();
  while(scope is AptCompoundStatement) {
	curo  = scope;
	scope = curo.getParent();
  }

  // Only the then branch counts; a cast in the else branch or after the if is not reported.
  if(scope is AptIfStatement && curo == ((AptIfStatement)scope).ThenStatement) {
	AptExpression cond = ((AptIfStatement)scope).Condition;
	if(cond is AptInstanceofExpression) {
	  AptInstanceofExpression inst = (AptInstanceofExpression)cond;
	  // Both parts must be equal: the tested expression to the cast operand, and the checked type
	  // to the cast type.
	  if(inst.Expression.Equals(cast.Operand) && inst.CheckedType.Equals(cast.Type)) {
		message(cast,"AuditUSEAS",null);
	  }
	}
  }
}

}
}
