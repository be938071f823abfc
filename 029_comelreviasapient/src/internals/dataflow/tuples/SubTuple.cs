/*
 * Models a subtraction in the dataflow tuple form, with operand 0 the minuend and operand 1 the
 * subtrahend. propagateValues refreshes both operand values, returns early on void values, and
 * picks the result domain from the kinds of the two operand domains. constrain works backwards
 * from a value the result may take to narrow operand 0. That backward step acts only when operand
 * 0 is a variable and the subtrahend is a constant, and it passes the narrowed value to
 * constrainOperand.
 */
using System;

using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.internals.dataflow.flowgraph;
using com.elrevia.sapient.internals.dataflow.values;

using ConstraintCollection = com.elrevia.sapient.internals.dataflow.flowgraph.ConstraintCollection;
using AptType = com.elrevia.sapient.apt.AptType;

namespace com.elrevia.sapient.internals.dataflow.tuples
{
	public class SubTuple:ExprTuple
	{
		
		public override int Code
		{
			get
			{
				return 5;
			}
			
		}
		
		public override System.String mnemo()
		{
			return "SUB";
		}
		
		public override void  propagateValues()
		{
			/* operand 0: the minuend    */
			AptValueDomain op0 = updateOperandValue(0);
			
			/* operand 1: the subtrahent */
			AptValueDomain op1 = updateOperandValue(1);
			
			if (voidValues())
				return ;
			
			// The symbolic branch below is tested before any domain-type dispatch, so it overrides
			// doSUB whenever both operands are variables and either hasSymbolicValue check holds.
			AptValueDomain result;
			
			// If this tuple represents a pointer subtraction and the result
			// is said to be an integer then, cheat: sort of optimize,
			// that is; create a integer that only describes sign (ZERO) not value
			if (operand(0) is IVar && operand(1) is IVar && 
				    (hasSymbolicValue(operand(0), 1) || hasSymbolicValue(operand(1), 0)))
			{
				// If null is allowed then keep that info
				if (op0 is AptNullableDomain && op1 is AptNullableDomain)
					result = ObjectDomain.build(((AptNullableDomain) op0).getMask(), ((AptNullableDomain) op0).CompileTimeType, IntegralDomain.build(((AptNullableDomain) op0).ValDomain.ValueType, 0, 0, 0, 0, 0));
				else
					result = IntegralDomain.build(op0.ValueType, 0, 0, 0, 0, 0);
			}
			else
			{
				// Branches are tried in order and the first match wins, so if a domain object is
				// an instance of more than one of these types, moving a branch changes which doSUB
				// runs.
				if ((op0 is AptIntegralDomain) && (op1 is AptIntegralDomain))
				{
					result = ((AptIntegralDomain) op0).doSUB((AptIntegralDomain) op1);
				}
				else if ((op0 is AptFloatingPointDomain) && (op1 is AptFloatingPointDomain))
				{
					result = ((AptFloatingPointDomain)op0).doSUB((AptFloatingPointDomain)op1);
				}
				else if ((op0 is AptPointerDomain) && (op1 is AptPointerDomain))
				{
					result = ((AptPointerDomain)op0).doSUB((AptPointerDomain) op1);
				}
				else if ((op0 is AptArrayObjectDomain) && (op1 is AptArrayObjectDomain))
				{
					result = ((AptArrayObjectDomain) op0).doSUB((AptArrayObjectDomain)op1);
				}
				else if ((op0 is AptNullableDomain) && (op1 is AptNullableDomain))
				{
					result = ((AptNullableDomain) op0).doSUB((AptNullableDomain) op1);
				}
				else if ((op0 is AptObjectDomain) && (op1 is AptIntegralDomain))
				{
					// For an object minus an integer, a pointer front-end type makes the result a
					// new object domain with the same mask and that type as both type arguments;
					// any other front-end type, or none, leaves op0 as the result.
					AptObjectDomain op0od = (AptObjectDomain) op0;
					AptType op0ot = op0od.frontEndType();
					if (op0ot != null && op0ot.Pointer)
						result = ObjectDomain.build(op0od.getMask(), (AptType) op0ot, (AptType) op0ot);
					else
						result = op0;
				}
				else
				{
					// Mismatched or unrecognised domain pairs pass the minuend's value through
					// unchanged.
					result = op0;
				}
			}
			setResultValue(result);
		}
		
		/// <summary>
		/// If the result is non-void and assuming operand(0) and operand(1) have
		/// values such that the whole expression may take the given value then,
		/// the appropriate new value for operand(0) will be put in to a
		/// ConstraintCollection.
		/// </summary>
		public override void  constrain(AptValueDomain val, ConstraintCollection coll)
		{
			if (!goodResult())
			{
				return ;
			}
			
			IVal val0 = operand(0);
			AptValueDomain op0 = operandValue(0);
			AptValueDomain op1 = operandValue(1);
			
			if (val0 is IVar)
			{
				constrain1(val,(IVar) val0, op0, op1, coll);
			}
		}
		
		private static void  constrain1(AptValueDomain val, IVar op0, AptValueDomain op0v, AptValueDomain op1v, ConstraintCollection coll)
		{
			if (val is AptIntegralDomain)
			{
				// The subtrahend must be a constant so that adding it back gives a useful bound:
				// if the result may be 3..5 and operand 1 is the constant 2, operand 0 is narrowed
				// toward 5..7 before the intersection.
				if (op1v.Constant)
				{
					AptIntegralDomain res = (AptIntegralDomain) val;
					// These casts assume the operand domains are the same kind as val; any other
					// kind throws InvalidCastException.
					AptIntegralDomain op0vi = (AptIntegralDomain) op0v;
					AptIntegralDomain op1vi = (AptIntegralDomain) op1v;
					AptIntegralDomain resOp = res.doADD(op1vi);
					
					// Intersecting with op0's current value keeps the constraint no wider than
					// what is already known about operand 0.
					constrainOperand(op0, resOp.intersect(op0vi), coll);
				}
			}
			else if (val is AptFloatingPointDomain)
			{
				if (op1v.Constant)
				{
					AptFloatingPointDomain res = (AptFloatingPointDomain) val;
					AptFloatingPointDomain op0vi = (AptFloatingPointDomain) op0v;
					AptFloatingPointDomain op1vi = (AptFloatingPointDomain) op1v;
					AptFloatingPointDomain resOp = res.doADD(op1vi);
					
					constrainOperand(op0, resOp.intersect(op0vi), coll);
				}
			}
			else if (val is AptNullableDomain)
			{
				if (op1v.Constant)
				{
					AptNullableDomain res = (AptNullableDomain) val;
					AptNullableDomain op0vi = (AptNullableDomain) op0v;
					AptNullableDomain op1vi = (AptNullableDomain) op1v;
					AptValueDomain resOp = res.doADD(op1vi);
					
					constrainOperand(op0, ((AptValueDomain)resOp.intersect(op0vi)), coll);
				}
			}
		}

        public SubTuple(IVal leftOperand, IVal rightOperand, ITuple prevTuple, AptExpression associatedObject) : base(prevTuple, associatedObject)
		{
			setupOperands(leftOperand, rightOperand);
		}
	}
}
