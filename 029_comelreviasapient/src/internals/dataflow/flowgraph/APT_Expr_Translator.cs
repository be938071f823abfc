using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.internals.apt;
using com.elrevia.sapient.internals.dataflow.tuples;
using com.elrevia.sapient.internals.dataflow.values;
using System;
using System.Collections;
using System.Reflection;

namespace com.elrevia.sapient.internals.dataflow.flowgraph
{
	/// <summary> Translates an APT expression to its corresponding flow graph.
	/// Yields an IValue that represents the result of the expression.
	/// </summary>
	internal class APT_Expr_Translator
	{
		/// <summary>
		/// Value table that supplies the this and super variables, user and member variables,
		/// pseudo values and temps used below; every temp made by setupResultTemp is created
		/// through it.
		/// </summary>
		private ValueTable vt;
		/// <summary>
		/// Tail of the tuple chain built so far. Each tuple is constructed with this as its
		/// predecessor and then stored back here, so the order in which methods update it is the
		/// order of the flow graph.
		/// </summary>
		private ITuple linkAfter;
		/// <summary>
		/// Statement translator, used here only to look up exception handler labels for calls,
		/// constructor invocations and object creations.
		/// </summary>
		private APT_Stmt_Translator stmtTrans;
		/// <summary>
		/// Maps integer kind values to field names of AptObject. The static constructor fills it
		/// once, and only getKindName reads it, to build error messages.
		/// </summary>
		private static Hashtable ourAptKinds;

		internal ITuple LinkAfter
		{
			/// <summary> Subclasses can look at linkAfter so that the statements can be
			/// linked to their corresponding expressions.
			/// </summary>
			get
			{
				// The value changes with every tuple emitted, so read it after translate returns
				// to continue the chain from the last tuple of that expression.
				return linkAfter;
			}
		}

		/// <summary> Yield the flow graph for a translation.  Note also that we use the
		/// variable linkAfter to link the statements together.
		/// </summary>
		internal IVal translate(AptExpression expr, bool valueUsed, LabelTuple yesBranch, LabelTuple noBranch)
		{
			// Class tests come before the Kind switch. An object that is an AptCastExpression,
			// unary, assignment, binary or literal expression is routed by its class even if its
			// Kind also has a case below, so an AptCastExpression never reaches the EXPR_CAST
			// case.
			if (expr is AptCastExpression)
			{
				return translateCast((AptCastExpression)expr, valueUsed, yesBranch, noBranch);
			}
			else if (expr is AptUnaryExpression)
			{
				return translateUnary((AptUnaryExpression)expr, valueUsed, yesBranch, noBranch);
			}
			else if (expr is AptAssignmentExpression)
			{
				return translateAssignment((AptAssignmentExpression)expr, valueUsed, yesBranch, noBranch);
			}
			else if (expr is AptBinaryExpression)
			{
				return translateBinary((AptBinaryExpression)expr, valueUsed, yesBranch, noBranch);
			}
			else if (expr is AptLiteralExpression)
			{
				return translateLiteral((AptLiteralExpression)expr, valueUsed, yesBranch, noBranch);
			}
			else
			{
				// Remaining expressions are routed by Kind, and each case casts to the class its
				// kind is expected to have; a mismatched class raises InvalidCastException. Kinds
				// with no case leave the switch and get the BadDomain instance at the end.
				switch (expr.Kind)
				{
					case AptObjectConstants.EXPR_ARRAY_CREATION:  {
						return translateNewArray((AptArrayCreationExpression)expr, valueUsed, yesBranch, noBranch);
					}
					
					case AptObjectConstants.EXPR_INVOKE_CONSTRUCTOR:  {
						return translateConstructorCall((AptConstructorInvocationExpression)expr, valueUsed, yesBranch, noBranch);
					}
					
					case AptObjectConstants.EXPR_ARRAY_ACCESS:  {
						return translateArrayReference((AptArrayAccessExpression)expr, valueUsed, yesBranch, noBranch);
					}
					
					// All three kinds are treated as type checks on an AptInstanceofExpression;
					// translateCheckTypeExpression looks at the kind again to choose the tuple.
					case AptObjectConstants.INSTANCE_OF:
					case AptObjectConstants.TYPEID_EQ:
					case AptObjectConstants.EXPR_CAST:  {
						return translateCheckTypeExpression((AptInstanceofExpression)expr, valueUsed, yesBranch, noBranch);
					}
					
					case AptObjectConstants.ADDRESS_OF:  {
						return translateAdressOf((AptAddressOfExpression)expr, valueUsed, yesBranch, noBranch);
					}
					
					case AptObjectConstants.INDIRECT:  {
						return translateIndirect((AptIndirectExpression)expr, valueUsed, yesBranch, noBranch);
					}
					
					case AptObjectConstants.EXPR_CONDITIONAL:  {
						return translateConditional((AptConditionalExpression)expr, valueUsed, yesBranch, noBranch);
					}
					
					case AptObjectConstants.EXPR_INVOKE_DIRECT:
					case AptObjectConstants.EXPR_INVOKE_STATIC:
					case AptObjectConstants.EXPR_INVOKE_VIRTUAL:  {
						return translateMethodCall((AptMethodCallExpression)expr, valueUsed, yesBranch, noBranch);
					}
					
					// Property access and property invocation share one path, where a trivial
					// getter may be inlined before the call path is used.
					case AptObjectConstants.EXPR_PROPERTY_ACCESS:
					case AptObjectConstants.EXPR_PROPERTY_INVOCATION:  {
						return translatePropertyAccess((AptMethodCallExpression)expr, valueUsed, yesBranch, noBranch);
					}
					
					case AptObjectConstants.EXPR_NEW_INSTANCE:  {
						return translateNew((AptObjectCreationExpression)expr, valueUsed, yesBranch, noBranch);
					}
					
					case AptObjectConstants.EXPR_VAR_REF:
					case AptObjectConstants.EXPR_VAR_SET:  {
						return translateSimpleReference((AptVariableAccessExpression)expr, valueUsed, yesBranch, noBranch);
					}
					
					case AptObjectConstants.EXPR_FIELD_REF:  {
						return translateFieldReference((AptVariableAccessExpression)expr, valueUsed, yesBranch, noBranch);
					}
					
					// An initializer met on its own, with no array to fill, is translated for its
					// elements only and yields a pseudo value.
					case AptObjectConstants.EXPR_ARRAY_INIT:  {
						return translateArrayInitializer((AptArrayInitializerExpression)expr);
					}
					
					// When the value table has no this variable, an untyped pseudo variable stands
					// in, so the caller still gets a value. The super case below works the same
					// way.
					case AptObjectConstants.EXPR_REF_THIS:  {
						IVar var = vt.ThisVar;
						if (var == null)
						{
							var = vt.pseudo(null);
						}
						return var;
					}
					case AptObjectConstants.EXPR_REF_SUPER:  {
						IVar var = vt.SuperVar;
						if (var == null)
						{
							var = vt.pseudo(null);
						}
						return var;
					}
					
					// A comment carries no value, so no tuple is emitted and the shared BadDomain
					// instance is returned.
					case AptObjectConstants.EXPR_COMMENT:  {
						return BadDomain.getInstance();
					}

					// sizeof becomes a LengthTuple on its operand.
					case AptObjectConstants.INTER_SIZEOF: 
					{
						return translateSizeofExpression((AptAccessExpression)expr, valueUsed, yesBranch, noBranch);
					}
					
					// An evaluation result is modeled as an untyped pseudo value, with no tuple.
					case AptObjectConstants.EXPR_EVAL_RESULT: 
					{
						return vt.pseudo(null);
					}

					// Only a target that is a variable access is translated, and it is translated
					// as a field reference. Any other target is not translated at all and yields
					// an untyped pseudo value.
					case AptObjectConstants.EXPR_DECLARATION_ACCESS : 
					{
						AptDeclarationAccessExpression declAccessExpr = (AptDeclarationAccessExpression) expr;
						AptExpression target = declAccessExpr.Target;

						if (target is AptVariableAccessExpression)
							return translateFieldReference((AptVariableAccessExpression) target, valueUsed, yesBranch, noBranch);
						else
							return vt.pseudo(null);
					}
										
					// Things that are handled elsewhere.
					case AptObjectConstants.EXPR_PATH: 
					{
						return vt.pseudo(null);
					}
					
					// In a condition, a fresh pseudo value is tested, so the IfTuple leads to both
					// yesBranch and noBranch. Outside a condition there is no value to produce.
					case AptObjectConstants.CAST_TEST: 
					{
						if (yesBranch != null)
						{
							// Cast test as a condition.
							IVal testVal = vt.pseudo(null);
							linkAfter = new IfTuple(testVal, yesBranch, noBranch, linkAfter, expr.getParent());

							return testVal;
						}
						else
							return BadDomain.getInstance();
					}
				}
			}

			// Reached only by kinds that have no case in the switch.
			return BadDomain.getInstance();
		}

		/// <summary>
		/// Builds kind text for error messages. A kind found in ourAptKinds, say 7 mapped to a name
		/// N, gives "N (7)"; a kind that is not found, say 7, gives just "7".
		/// </summary>
		private static string getKindName(int kind)
		{
			int kind2 = kind;
			string name = (string) ourAptKinds[kind2];
			if (name == null)
			{
				// Could not find the kind.
				return "" + kind2;
			}
			else
			{
				return name + " (" + kind2 + ")";
			}
		}

		/// <summary>
		/// Apply casts to a resulting value.
		/// </summary>
		/// <param name="exprValue">the resulting value, to which the cast shall be applied</param>
		/// <param name="expr">the expression, which may have casts</param>
		/// <param name="yesBranch">label if condition is true</param>
		/// <param name="noBranch">label if condition is false</param>
		/// <returns>the value passed in.</returns>
		private IVal applyCasts(IVal exprValue, AptExpression expr, bool valueUsed, LabelTuple yesBranch, LabelTuple noBranch)
		{
			// apply conditional branches, if there are any
			if (yesBranch != null)
				linkAfter = new IfTuple(exprValue, yesBranch, noBranch, linkAfter, expr.getParent());

			// The only effect of this method is the IfTuple above, which branches on exprValue and
			// becomes the new tail when yesBranch was set. valueUsed is not read, and exprValue is
			// returned as it came in.
			return exprValue;
		}

		/// <summary> Translate a "check type"-expression.
		/// This is anything that checks if an object is that type.
		/// Kinds are:<br>
		/// EXPR_CAST, <br>
		/// INSTANCE_OF, <br>
		/// TYPEID_EQ
		/// </summary>
		private IVal translateCheckTypeExpression(AptInstanceofExpression expr, bool valueUsed, LabelTuple yesBranch, LabelTuple noBranch)
		{
			// The operand is translated first, in value mode and with no branches, so its tuples
			// come before the check tuple in the chain.
			IVal operand = translate(expr.Expression, true, null, null);
			ExprTuple instTuple;
			IVal returnValue;

			// Each kind builds a different check tuple on the same operand; only EXPR_CAST also
			// passes the type to check, taken from CheckedType.
			switch (expr.Kind)
			{
				case AptObjectConstants.TYPEID_EQ:  {
					instTuple = new TypeidEqTuple(operand, linkAfter, expr);
					returnValue = setupResultTemp(instTuple);
					break;
				}

				case AptObjectConstants.INSTANCE_OF:  {
					instTuple = new InstanceofTuple(operand, linkAfter, expr);
					returnValue = setupResultTemp(instTuple);
					break;
				}

				case AptObjectConstants.EXPR_CAST:  {
					instTuple = new AsTuple(operand, expr.CheckedType, linkAfter, expr);
					returnValue = setupResultTemp(instTuple);
					break;
				}

				// translate calls this method only for the three kinds above.
				default: {
					throw new System.ApplicationException(
						"AST_Expr_Translator.Bad_kind_of_check_type_expression: " +
						getKindName(expr.Kind));
					}
			}
				
			// The check tuple becomes the tail before applyCasts, so that in a condition the
			// IfTuple follows it.
			linkAfter = instTuple;
			return applyCasts(returnValue, expr, valueUsed, yesBranch, noBranch);
		}

		/// <summary> Translate an indirect expression.</summary>
		private IVal translateIndirect(AptIndirectExpression expr, bool valueUsed, LabelTuple yesBranch, LabelTuple noBranch)
		{
			// Reference must be set even though only Pointer and Shift are translated below;
			// without it the whole translation stops with an exception.
			if (expr.Reference == null)
			{
				throw new System.ApplicationException("Undefined reference in indirect expression");
			}

			IVal pointerVal = translate(expr.Pointer, true, null, null);

			IVal shiftVal = null;
			// Shift is optional; when it is absent, null goes to IndirectTuple as its shift
			// operand.
			if (expr.Shift != null)
			{
				shiftVal = translate(expr.Shift, true, null, null);
			}

			ExprTuple indirTuple = new IndirectTuple(pointerVal, shiftVal, linkAfter, expr);
			IVal returnValue = setupResultTemp(indirTuple);

			linkAfter = indirTuple;
			return applyCasts(returnValue, expr, valueUsed, yesBranch, noBranch);
		}

		/// <summary> Trnaslate an adress of expression.</summary>
		private IVal translateAdressOf(AptAddressOfExpression expr, bool valueUsed, LabelTuple yesBranch, LabelTuple noBranch)
		{
			if (expr.Reference == null)
			{				
				throw new System.ApplicationException("Undefined reference in address of expression");
			}

			// The referenced expression is translated in value mode, and its value becomes the
			// operand of the AddressOfTuple, whose temp holds the result.
			IVal refVal = translate(expr.Reference, true, null, null);

			ExprTuple addrTuple = new AddressOfTuple(refVal, linkAfter, expr);
			IVal returnValue = setupResultTemp(addrTuple);

			linkAfter = addrTuple;
			return applyCasts(returnValue, expr, valueUsed, yesBranch, noBranch);
		}


		/// <summary> Translate a unary expression.
		/// Kinds are:<br>
		/// EXPR_BOOL_NOT,<br>
		/// EXPR_POST_INC,<br>
		/// EXPR_POST_DEC,<br>
		/// EXPR_PRE_INC,<br>
		/// EXPR_PRE_DEC,<br>
		/// EXPR_UPL,<br>
		/// EXPR_COMPLEMENT,<br>
		/// EXPR_NEG,<br>
		/// EXPR_DELETE.<br>
		/// </summary>
		private IVal translateUnary(AptUnaryExpression expr, bool valueUsed, LabelTuple yesBranch, LabelTuple noBranch)
		{
			if (expr.Operand == null)
			{
				throw new System.ApplicationException("Undefined operand in unary expression kind: " + getKindName(expr.Kind));
			}

			// The operand is translated once, before the switch, and every kind shares it, so its
			// tuples always come before the unary tuple.
			IVal operand = translate(expr.Operand, true, null, null);

			ExprTuple unaryTuple = null;
			IVal returnValue = null;
			switch (expr.Kind)
			{
				case AptObjectConstants.EXPR_UPL:
				{
					unaryTuple = new UplTuple(operand, linkAfter, expr);
					returnValue = setupResultTemp(unaryTuple);
					break;
				}
				
				case AptObjectConstants.EXPR_NEG:
				{
					unaryTuple = new NegTuple(operand, linkAfter, expr);
					returnValue = setupResultTemp(unaryTuple);
					break;
				}
				
				case AptObjectConstants.EXPR_COMPLEMENT:
				{
					unaryTuple = new ComTuple(operand, linkAfter, expr);
					returnValue = setupResultTemp(unaryTuple);
					break;
				}
				
				case AptObjectConstants.EXPR_BOOL_NOT:
				{
					unaryTuple = new NotTuple(operand, linkAfter, expr);
					returnValue = setupResultTemp(unaryTuple);
					break;
				}

				// Pre-increment writes its result back into the operand when the operand is a
				// variable, and that variable is the expression's value. For ++i, the IncTuple's
				// result variable is i and i is returned; any other operand gets a fresh temp.
				case AptObjectConstants.EXPR_PRE_INC:
				{
					unaryTuple = new IncTuple(operand, linkAfter, expr);
					if (operand is IVar)
					{
						unaryTuple.ResultVar = (IVar) operand;
						returnValue = operand;
					}
					else
					{
						returnValue = setupResultTemp(unaryTuple);
					}
					break;
				}
				
				case AptObjectConstants.EXPR_PRE_DEC:
				{
					unaryTuple = new DecTuple(operand, linkAfter, expr);
					if (operand is IVar)
					{
						unaryTuple.ResultVar = (IVar) operand;
						returnValue = operand;
					}
					else
					{
						returnValue = setupResultTemp(unaryTuple);
					}
					break;
				}
				
				case AptObjectConstants.EXPR_POST_INC:
				{
					// Post-increment keeps a separate value only when the result is read or
					// tested. Then an AssignmentTuple on the operand is emitted before the
					// IncTuple, and its temp is the value returned.
					if (valueUsed || yesBranch != null)
					{
						AssignmentTuple assTuple = new AssignmentTuple(operand, 1, linkAfter, expr);
						returnValue = setupResultTemp(assTuple);
						linkAfter = assTuple;
					}
					else
					{
						returnValue = null; // This will be set later
					}
					
					// The IncTuple is chained after the AssignmentTuple when one was made. A
					// variable operand receives the increment itself; for any other operand the
					// increment goes to a temp, which then replaces returnValue.
					unaryTuple = new IncTuple(operand, linkAfter, expr);
					if (operand is IVar)
					{
						unaryTuple.ResultVar = (IVar) operand;
					}
					else
					{
						returnValue = setupResultTemp(unaryTuple);
					}
					break;
				}
				
				case AptObjectConstants.EXPR_POST_DEC:
				{
					// Works like EXPR_POST_INC, but with a DecTuple, and its AssignmentTuple is
					// built with 2 where the increment case uses 1.
					if (valueUsed || yesBranch != null)
					{
						AssignmentTuple assTuple = new AssignmentTuple(operand, 2, linkAfter, expr);
						returnValue = setupResultTemp(assTuple);
						linkAfter = assTuple;
					}
					else
					{
						returnValue = null; // This will be set later
					}
					
					unaryTuple = new DecTuple(operand, linkAfter, expr);
					if (operand is IVar)
					{
						unaryTuple.ResultVar = (IVar) operand;
					}
					else
					{
						returnValue = setupResultTemp(unaryTuple);
					}
					break;
				}

				case AptObjectConstants.EXPR_DELETE:
				{
					// Delete is modeled like the other simple unary kinds, with a temp for its
					// result.
					unaryTuple = new DeleteTuple(operand, linkAfter, expr);
					returnValue = setupResultTemp(unaryTuple);
					break;
				}

				default:
				{
					throw new System.ApplicationException(
						"AST_Expr_Translator.Bad_kind_of_unary_expression__2: " +
						getKindName(expr.Kind));
				}
			}

			// For post-increment and post-decrement, this moves the tail past the IncTuple or
			// DecTuple, which follows any AssignmentTuple emitted before it.
			linkAfter = unaryTuple;
			return applyCasts(returnValue, expr, valueUsed, yesBranch, noBranch);
		}

		/// <summary>
		/// Translate all binary expressions.
		/// </summary>
		/// <remarks>Kinds are:
		/// EXPR_DIV,
		/// EXPR_REM,
		/// EXPR_MUL,
		/// EXPR_ADDITION,
		/// EXPR_SUBTRACTION,
		/// EXPR_SHL,
		/// EXPR_SHR,
		/// EXPR_USHR,
		/// EXPR_LT,
		/// EXPR_GT,
		/// EXPR_LEQ,
		/// EXPR_GEQ,
		/// EXPR_EQ,
		/// EXPR_NEQ,
		/// EXPR_BIT_AND,
		/// EXPR_BIT_XOR,
		/// EXPR_BIT_OR,
		/// EXPR_BOOL_AND,
		/// EXPR_BOOL_OR,
		/// EXPR_COMMA
		/// </remarks>
		private IVal translateBinary(AptBinaryExpression expr, bool valueUsed, LabelTuple yesBranch, LabelTuple noBranch)
		{
			// Both operands are required. The right one is checked first, so an expression missing
			// both reports the right operand.
			if (expr.RightOperand == null)
			{
				throw new System.ApplicationException("Undefined right operand in binary expression kind: " + getKindName(expr.Kind));
			}

			if (expr.LeftOperand == null)
			{
				throw new System.ApplicationException("Undefined left operand in binary expression kind: " + getKindName(expr.Kind));
			}

			switch (expr.Kind)
			{
				// Logical && and || are handed off before any operand is translated, because their
				// right operand must sit on a path that the left operand's outcome can skip.
				case AptObjectConstants.EXPR_BOOL_AND:
				{
					return translateAnd(expr, valueUsed, yesBranch, noBranch);
				}

				case AptObjectConstants.EXPR_BOOL_OR:
				{
					return translateOr(expr, valueUsed, yesBranch, noBranch);
				}
				
				default:
				{
					// Left is translated before right, so the left operand's tuples come first in
					// the chain, matching source order.
					IVal leftOperand = translate(expr.LeftOperand, true, null, null);
					IVal rightOperand = translate(expr.RightOperand, true, null, null);
					ExprTuple binaryTuple;
					
					switch (expr.Kind)
					{
						case AptObjectConstants.EXPR_POW:
						{
							binaryTuple = new PowTuple(leftOperand, rightOperand, linkAfter, expr);
							break;
						}

						case AptObjectConstants.EXPR_MUL:
						{
							binaryTuple = new MulTuple(leftOperand, rightOperand, linkAfter, expr);
							break;
						}
						
						// EXPR_ROOT is built as a DivTuple, the same as EXPR_DIV.
						case AptObjectConstants.EXPR_ROOT:
						case AptObjectConstants.EXPR_DIV:
						{
							binaryTuple = new DivTuple(leftOperand, rightOperand, linkAfter, expr);
							break;
						}
						
						case AptObjectConstants.EXPR_REM:
						{
							binaryTuple = new ModTuple(leftOperand, rightOperand, linkAfter, expr);
							break;
						}
						
						case AptObjectConstants.EXPR_ADDITION:
						{
							binaryTuple = new AddTuple(leftOperand, rightOperand, linkAfter, expr);
							break;
						}
						
						case AptObjectConstants.EXPR_SUBTRACTION:
						{
							binaryTuple = new SubTuple(leftOperand, rightOperand, linkAfter, expr);
							break;
						}
						
						case AptObjectConstants.EXPR_SHL:
						{
							binaryTuple = new ShiftLeftTuple(leftOperand, rightOperand, linkAfter, expr);
							break;
						}
						
						case AptObjectConstants.EXPR_SHR:
						{
							binaryTuple = new ShiftRightTuple(leftOperand, rightOperand, linkAfter, expr);
							break;
						}
						
						case AptObjectConstants.EXPR_USHR:
						{
							binaryTuple = new UnsignedShiftRightTuple(leftOperand, rightOperand, linkAfter, expr);
							break;
						}
						
						case AptObjectConstants.EXPR_LT:
						{
							binaryTuple = new LT_Tuple(leftOperand, rightOperand, linkAfter, expr);
							break;
						}
						
						case AptObjectConstants.EXPR_GT:
						{
							binaryTuple = new GT_Tuple(leftOperand, rightOperand, linkAfter, expr);
							break;
						}

						case AptObjectConstants.EXPR_LEQ:
						{
							binaryTuple = new LE_Tuple(leftOperand, rightOperand, linkAfter, expr);
							break;
						}
						
						case AptObjectConstants.EXPR_GEQ:
						{
							binaryTuple = new GE_Tuple(leftOperand, rightOperand, linkAfter, expr);
							break;
						}
						
						case AptObjectConstants.EXPR_EQ:
						{
							binaryTuple = new EQ_Tuple(leftOperand, rightOperand, linkAfter, expr);
							break;
						}
						
						case AptObjectConstants.EXPR_NEQ:
						{
							binaryTuple = new NE_Tuple(leftOperand, rightOperand, linkAfter, expr);
							break;
						}
						
						case AptObjectConstants.EXPR_BIT_AND:
						{
							binaryTuple = new BitAndTuple(leftOperand, rightOperand, linkAfter, expr);
							break;
						}
						
						case AptObjectConstants.EXPR_BIT_XOR:
						{
							binaryTuple = new BitXorTuple(leftOperand, rightOperand, linkAfter, expr);
							break;
						}
						
						case AptObjectConstants.EXPR_BIT_OR:
						{
							binaryTuple = new BitOrTuple(leftOperand, rightOperand, linkAfter, expr);
							break;
						}

						case AptObjectConstants.EXPR_IN:
						{
							binaryTuple = new IN_Tuple(leftOperand, rightOperand, linkAfter, expr);
							break;
						}

						case AptObjectConstants.EXPR_COMMA:	
						{
							binaryTuple = new CommaTuple(leftOperand, rightOperand, linkAfter, expr);
							break;
						}
						
						default:
						{
							throw new System.ApplicationException(
								"AST_Expr_Translator.Unknown_binary_expression_kind__3: " +
								getKindName(expr.Kind));
						}
					}

					linkAfter = binaryTuple;
					// The binary tuple is the tail before applyCasts, and its result temp is the
					// value tested when the expression is a condition.
					return applyCasts(setupResultTemp(binaryTuple), expr, valueUsed, yesBranch, noBranch);
				}
			}
		}

		/// <summary>
		/// Lowers a &amp;&amp; b with short-circuit control flow. In pure condition mode (yesBranch
		/// set, value not used) no value exists and null is returned; otherwise the two outcomes
		/// are merged into a boolean through a PhiTuple.
		/// </summary>
		private IVal translateAnd(AptBinaryExpression expr, bool valueUsed, LabelTuple yesBranch, LabelTuple noBranch)
		{
			if (expr.RightOperand == null)
			{
				throw new System.ApplicationException("Undefined right operand in logical And expression kind: " + getKindName(expr.Kind));
			}
			if (expr.LeftOperand == null)
			{
				throw new System.ApplicationException("Undefined left operand in logical And expression kind: " + getKindName(expr.Kind));
			}

			if (yesBranch != null && !valueUsed)
			{
				// Condition mode: a false left operand jumps straight to noBranch, and a true one
				// goes to bothTrueDest, where the right operand then chooses between yesBranch and
				// noBranch. So in a && b, a false a skips b entirely.
				LabelTuple bothTrueDest = new LabelTuple(linkAfter, expr);

				translate(expr.LeftOperand, false, bothTrueDest, noBranch);
				// Making the label the tail places the right operand's tuples after it, so they
				// are reached only when the left operand is true.
				linkAfter = bothTrueDest;
				translate(expr.RightOperand, false, yesBranch, noBranch);
				return null;
			}
			else
			{
				// Value mode uses four labels. falseDest gathers every false outcome, leftTrueDest
				// starts the right operand, bothTrueDest is reached only when both operands are
				// true, and join merges the two results.
				LabelTuple join = new LabelTuple(linkAfter, expr);
				LabelTuple bothTrueDest = new LabelTuple(linkAfter, expr);
				LabelTuple falseDest = new LabelTuple(linkAfter, expr);
				LabelTuple leftTrueDest = new LabelTuple(linkAfter, expr);

				translate(expr.LeftOperand, false, leftTrueDest, falseDest);
				linkAfter = leftTrueDest;
				translate(expr.RightOperand, false, bothTrueDest, falseDest);

				// Each outcome assigns a boolean constant to its own temp after its label, and the
				// false side then jumps to join.
				AssignmentTuple falseAssTuple = new AssignmentTuple(BooleanConstant.forFalse(), falseDest, expr);
				IVar falseResult = setupResultTemp(falseAssTuple);
				GotoTuple falseGoto = new GotoTuple(join, falseAssTuple, expr);
				AssignmentTuple trueAssTuple = new AssignmentTuple(BooleanConstant.forTrue(), bothTrueDest, expr);
				IVar trueResult = setupResultTemp(trueAssTuple);
				// The phi at join merges falseResult and trueResult, and its temp is the
				// expression's value. For example, a true and b false reaches falseDest, so the
				// phi takes false.
				PhiTuple phi = new PhiTuple(new IVal[] {falseResult, trueResult}, join, expr);
				linkAfter = phi;

				// When a caller wants both the value and a branch, applyCasts tests the phi's
				// temp.
				return applyCasts(setupResultTemp(phi), expr, valueUsed, yesBranch, noBranch);	
			}
		}

		/// <summary>
		/// Lowers a || b like translateAnd, with the roles of true and false swapped.
		/// </summary>
		private IVal translateOr(AptBinaryExpression expr, bool valueUsed, LabelTuple yesBranch, LabelTuple noBranch)
		{
			if (expr.RightOperand == null)
			{
				throw new System.ApplicationException("Undefined right operand in logical Or expression kind: " + getKindName(expr.Kind));
			}
			if (expr.LeftOperand == null)
			{
				throw new System.ApplicationException("Undefined left operand in logical Ond expression kind: " + getKindName(expr.Kind));
			}

			if (yesBranch != null && !valueUsed)
			{
				// Condition mode: a true left operand jumps to yesBranch at once, and a false one
				// goes to leftFalseDest, where the right operand decides. So in a || b, a true a
				// skips b.
				LabelTuple leftFalseDest = new LabelTuple(linkAfter, expr);

				translate(expr.LeftOperand, false, yesBranch, leftFalseDest);
				linkAfter = leftFalseDest;
				translate(expr.RightOperand, false, yesBranch, noBranch);
				return null;
			}
			else
			{
				// Value mode: trueDest gathers every true outcome, leftFalseDest starts the right
				// operand, bothFalseDest is reached only when both operands are false, and join
				// merges the results.
				LabelTuple join = new LabelTuple(linkAfter, expr);
				LabelTuple trueDest = new LabelTuple(linkAfter, expr);
				LabelTuple bothFalseDest = new LabelTuple(linkAfter, expr);
				LabelTuple leftFalseDest = new LabelTuple(linkAfter, expr);

				translate(expr.LeftOperand, false, trueDest, leftFalseDest);
				linkAfter = leftFalseDest;
				translate(expr.RightOperand, false, trueDest, bothFalseDest);

				AssignmentTuple falseAssTuple = new AssignmentTuple(BooleanConstant.forFalse(), bothFalseDest, expr);
				IVar falseResult = setupResultTemp(falseAssTuple);
				new GotoTuple(join, falseAssTuple, expr); // Just for side effect of linking.
				AssignmentTuple trueAssTuple = new AssignmentTuple(BooleanConstant.forTrue(), trueDest, expr);
				IVar trueResult = setupResultTemp(trueAssTuple);
				// Phi inputs are listed false first and true second, as in translateAnd.
				PhiTuple phi = new PhiTuple(new IVal[] {falseResult, trueResult}, join, expr);
				linkAfter = phi;

				return applyCasts(setupResultTemp(phi), expr, valueUsed, yesBranch, noBranch);	
			}
		}

		/// <summary> Translate all expressions which need an assignment.
		/// Kinds are:<br>
		/// EXPR_ASSIGN,<br>
		/// EXPR_ASGADD,<br>
		/// EXPR_ASGSUB,<br>
		/// EXPR_ASGMUL,<br>
		/// EXPR_ASGPOW,<br>
		/// EXPR_ASGDIV,<br>
		/// EXPR_ASGREM,<br>
		/// EXPR_ASGSHL,<br>
		/// EXPR_ASGSHR,<br>
		/// EXPR_ASGUSHR,<br>
		/// EXPR_ASGBITAND,<br>
		/// EXPR_ASGBITOR,<br>
		/// EXPR_ASGBITXOR
		/// </summary>
		private IVal translateAssignment(AptAssignmentExpression expr, bool valueUsed, LabelTuple yesBranch, LabelTuple noBranch)
		{
			// Operand checks follow translateBinary: the right operand is checked before the left.
			if (expr.RightOperand == null)
			{
				throw new System.ApplicationException("Undefined right operand in assignment expression kind: " + getKindName(expr.Kind));
			}

			if (expr.LeftOperand == null)
			{
				throw new System.ApplicationException("Undefined left operand in assignment expression kind: " + getKindName(expr.Kind));
			}

			// The left side is translated before the right, and for compound kinds the variable it
			// yields is also the left operand of the operation tuple.
			IVal lhs = translate(expr.LeftOperand, true, null, null);

			IVal rhs;
			if (expr.Kind == AptObjectConstants.EXPR_ASSIGN
				&& lhs.ValueType == AptDomainType_Fields.ARRAY_OBJECT
				&& expr.RightOperand is AptArrayInitializerExpression) 
			{
				//The RHS is an array initializer, and the LHS is an array.  Assign an  arbitrary size array to the LHS and then the
                //array initializer to the array.
				AptArrayInitializerExpression arrInit = (AptArrayInitializerExpression) expr.RightOperand;
				// The helper gets an empty dimension array together with the initializer, whose
				// translated values and constant flag are stored in the NewArrayTuple.
				NewArrayTuple arrTuple = translateNewArray(expr, new IVal[0], arrInit);
				linkAfter = arrTuple;
				// The allocation's temp is bound before the element stores are emitted, because
				// every store indexes into it.
				rhs = setupResultTemp(arrTuple);
				translateArrayInitializer((AptArrayInitializerExpression) expr.RightOperand, rhs);
			}
			else
			{
				rhs = translate(expr.RightOperand, true, null, null);
			}
			
			IVar assignVar;
			// A left side that is a variable receives the result directly; any other left side is
			// replaced by a pseudo variable of the expression's runtime type.
			if (lhs is IVar)
			{
				assignVar = (IVar) lhs;
			}
			else
			{
				assignVar = vt.pseudo(expr.RuntimeType);
			}
			
			ExprTuple assignTuple;
			switch (expr.Kind)
			{
				// Plain assignment copies rhs. Every compound kind builds the matching binary
				// tuple with the assigned variable as left operand, so x += 3 becomes an AddTuple
				// of x and 3.
				case AptObjectConstants.EXPR_ASSIGN:
				{
					assignTuple = new AssignmentTuple(rhs, linkAfter, expr);
					break;
				}

				case AptObjectConstants.EXPR_ASGADD:
				{
					assignTuple = new AddTuple(assignVar, rhs, linkAfter, expr);
					break;
				}
				
				case AptObjectConstants.EXPR_ASGSUB:
				{
					assignTuple = new SubTuple(assignVar, rhs, linkAfter, expr);
					break;
				}
				
				case AptObjectConstants.EXPR_ASGMUL:
				{
					assignTuple = new MulTuple(assignVar, rhs, linkAfter, expr);
					break;
				}

				case AptObjectConstants.EXPR_ASGPOW:
				{
					assignTuple = new PowTuple(assignVar, rhs, linkAfter, expr);
					break;
				}
				
				case AptObjectConstants.EXPR_ASGDIV:
				{
					assignTuple = new DivTuple(assignVar, rhs, linkAfter, expr);
					break;
				}
				
				case AptObjectConstants.EXPR_ASGREM:
				{
					assignTuple = new ModTuple(assignVar, rhs, linkAfter, expr);
					break;
				}
				
				case AptObjectConstants.EXPR_ASGSHL:
				{
					assignTuple = new ShiftLeftTuple(assignVar, rhs, linkAfter, expr);
					break;
				}
				
				case AptObjectConstants.EXPR_ASGSHR:
				{
					assignTuple = new ShiftRightTuple(assignVar, rhs, linkAfter, expr);
					break;
				}
				
				case AptObjectConstants.EXPR_ASGUSHR:
				{
					assignTuple = new UnsignedShiftRightTuple(assignVar, rhs, linkAfter, expr);
					break;
				}
				
				case AptObjectConstants.EXPR_ASGBITAND:
				{
					assignTuple = new BitAndTuple(assignVar, rhs, linkAfter, expr);
					break;
				}
				
				case AptObjectConstants.EXPR_ASGBITXOR:
				{
					assignTuple = new BitXorTuple(assignVar, rhs, linkAfter, expr);
					break;
				}
				
				case AptObjectConstants.EXPR_ASGBITOR:
				{
					assignTuple = new BitOrTuple(assignVar, rhs, linkAfter, expr);
					break;
				}
				
				default:
				{
					throw new System.ApplicationException(
						"AST_Expr_Translator.Bad_assignment_expression_kind__4: " +
						getKindName(expr.Kind));
				}
			}

			// Setting the tuple's result to assignVar writes the outcome into the assigned
			// variable, and that same variable is the value of the whole assignment expression.
			assignTuple.ResultVar = assignVar;
			linkAfter = assignTuple;
			return applyCasts(assignVar, expr, valueUsed, yesBranch, noBranch);
		}

		/// <summary> Translate a literal.
		/// Kinds are:<br>
		/// EXPR_BOOLEAN,
		/// EXPR_CHAR,
		/// EXPR_DOUBLE,
		/// EXPR_FLOAT,
		/// EXPR_INT,
		/// EXPR_UNSIGNED_INT,
		/// EXPR_STRING,
		/// EXPR_LONG,
		/// EXPR_UNSIGNED_LONG,
		/// EXPR_NULL,
		/// </summary>
		private IVal translateLiteral(AptLiteralExpression expr, bool valueUsed, LabelTuple yesBranch, LabelTuple noBranch)
		{
			IVal c;

			// Each literal kind becomes a constant value. No tuple is emitted, so linkAfter moves
			// only if applyCasts adds an IfTuple.
			switch (expr.Kind)
			{
				case AptObjectConstants.EXPR_NULL:
				{
					// A null literal keeps the literal's type and has a null payload.
					c = new ObjectConstant(expr.Type, null);

					break;
				}

				case AptObjectConstants.EXPR_BOOLEAN:  {
					c = BooleanConstant.forValue(expr.BooleanValue);
					break;
				}
				
				case AptObjectConstants.EXPR_STRING:  {
					c = new StringConstant(expr.Type, expr.StringValue);
					break;
				}
				
				case AptObjectConstants.EXPR_INT:
				case AptObjectConstants.EXPR_CHAR: {
					// Integer and character literals are sized by the literal's type kind, not by
					// the expression kind.
					int swtch = expr.Type.Kind;
					switch (swtch)
					{
						case AptObjectConstants.TYPE_CHARACTER:  {
							c = new CharConstant(expr.CharValue);
							break;
						}
						
						case AptObjectConstants.TYPE_BYTE:  {
							// The cast to sbyte keeps the low 8 bits as a signed value, so 200
							// becomes -56.
							c = new I1Constant((sbyte)expr.IntValue);
							break;
						}
						
						case AptObjectConstants.TYPE_UNSIGNED_BYTE:  {
							// Masking keeps the low 8 bits as a non-negative short, so -1 becomes
							// 255.
							c = new U1Constant((short)(expr.IntValue & 0xFF));
							break;
						}
						
						case AptObjectConstants.TYPE_SHORT:  {
							// The cast keeps the low 16 bits, so 70000 becomes 4464.
							c = new I2Constant((short)expr.IntValue);
							break;
						}
						
						case AptObjectConstants.TYPE_UNSIGNED_SHORT:  {
							// Unsigned shorts receive the int value with no masking.
							c = new U2Constant(expr.IntValue);
							break;
						}

						// Every other type kind, plain int included, becomes a 32-bit constant.
						default:
						{
							c = new I4Constant(expr.IntValue);
							break;
						}
					}
					break;
				}

				case AptObjectConstants.EXPR_UNSIGNED_INT:  {
					c = new U4Constant(expr.LongValue & -1L);
					break;                     
				}

				case AptObjectConstants.EXPR_LONG:  {
					c = new I8Constant(expr.LongValue);
					break;
				}
				
				case AptObjectConstants.EXPR_UNSIGNED_LONG:  {
					c = new U8Constant(expr.LongValue);
					break;
				}
				
				case AptObjectConstants.EXPR_FLOAT:  {
					// Float literals are read as double and rounded to float.
					c = new FloatConstant((float)expr.DoubleValue);
					break;
				}
				
				case AptObjectConstants.EXPR_DOUBLE:  {
					c = new DoubleConstant(expr.DoubleValue);
					break;
				}
				
				default:  {
					throw new System.SystemException(
						"AST_Expr_Translator.Bad_kind_of_literal_expression__5: " +
						getKindName(expr.Kind));
				}
			}

			((ValueDomain) c).setSymbolicValue(expr);
			// The constant records its source literal, and the literal node is then flagged as
			// having a used resolved value, with the constant as its value domain. Bits is
			// assigned, not combined, so any earlier flags are replaced.
			AptExpressionImpl aexpr = (AptExpressionImpl) expr;
			aexpr.Bits = AptObjectImpl.RESOLVED_VALUE_USED;
			aexpr.ValueDomain = (AptValueDomain) c;

			return applyCasts(c, expr, valueUsed, yesBranch, noBranch);
		}

		/// <summary> Translate an array reference.</summary>
		private IVal translateArrayReference(AptArrayAccessExpression expr, bool valueUsed, LabelTuple yesBranch, LabelTuple noBranch)
		{
			// Array references have indices as well.
			IVal arrayVal = translate(expr.Base, true, null, null);
			// The base's tuples come before the index's tuples. The IndexingTuple takes the base
			// value and the value of the first index expression.
			IVal indexVal = translate(expr.Index[0], true, null, null);

			ExprTuple arrayRefTuple = new IndexingTuple(arrayVal, indexVal, linkAfter, expr);
			linkAfter = arrayRefTuple;
			return applyCasts(setupResultTemp(arrayRefTuple), expr, valueUsed, yesBranch, noBranch);
		}

		/// <summary> Translate a cast expression.</summary>
		private IVal translateCast(AptCastExpression expr, bool valueUsed, LabelTuple yesBranch, LabelTuple noBranch)
		{
			if (expr.Operand == null)
			{
				throw new System.ApplicationException("Undefined operand in cast expression");
			}
			// The CastTuple converts the operand value to expr.Type, and its temp is the result.
			IVal operand = translate(expr.Operand, true, null, null);

			ExprTuple castTuple = new CastTuple(operand, expr.Type, linkAfter, expr);
			linkAfter = castTuple;
			return applyCasts(setupResultTemp(castTuple), expr, valueUsed, yesBranch, noBranch); 
		}

		/// <summary> Translate a conditional expression.</summary>
		private IVal translateConditional(AptConditionalExpression expr, bool valueUsed, LabelTuple yesBranch, LabelTuple noBranch)
		{
			// Each of this is an EXPR_CONDITIONAL with test, true, and false parts.
			LabelTuple start = new LabelTuple(linkAfter, expr);
			// start is created first, and falseBranch and join are each chained after the label
			// made before them, giving the order start, falseBranch, join.
			LabelTuple falseBranch = new LabelTuple(start, expr);
			LabelTuple join = new LabelTuple(falseBranch, expr);

			// The test is translated in condition mode, so it ends in branches to start when true
			// and to falseBranch when false, and yields no value.
			translate(expr.TestExpression, false, start, falseBranch);

			linkAfter = start;
			IVal trueVal = translate(expr.TrueExpression, true, null, null);
			AssignmentTuple trueAssignment;
			// If a variable is returned, make sure it is constant.
			if (trueVal is UserVariable)
			{
				// The copy has the arm value's own type and is given null as its source
				// expression; its temp replaces the variable as the arm's value.
				trueAssignment = new AssignmentTuple(trueVal.ValueType, trueVal, linkAfter, null);
				trueVal = setupResultTemp(trueAssignment);
				linkAfter = trueAssignment;
			}

			// The true arm jumps to join, past the false arm that follows falseBranch.
			new GotoTuple(join, linkAfter, expr);

			linkAfter = falseBranch;
			IVal falseVal = translate(expr.FalseExpression, true, null, null);
			// If a variable is returned, make sure it is constant.
			if (falseVal is UserVariable)
			{
				trueAssignment = new AssignmentTuple(trueVal.ValueType, falseVal, linkAfter, null);
				falseVal = setupResultTemp(trueAssignment);
				linkAfter = trueAssignment;
			}

			// The phi at join merges the two arm values, true first and false second, and its temp
			// is the expression's value. For c ? 1 : 2 with c false, control reaches falseBranch
			// and the phi takes 2.
			PhiTuple phiTuple = new PhiTuple(new IVal[] {trueVal, falseVal}, join, expr);
			linkAfter = phiTuple;

			return applyCasts(setupResultTemp(phiTuple), expr, valueUsed, yesBranch, noBranch);
		}

		/// <summary>
		/// Concatenates handler tuples and labels, handlers first; 2 handlers and 1 label give 3
		/// entries with the label at index 2.
		/// </summary>
		private static ITuple[] mergeTargets(ITuple[] t, LabelTuple[] l)
		{
			ITuple[] result = new ITuple[t.Length + l.Length];
			Array.Copy(t, 0, result, 0, t.Length);
			Array.Copy(l, 0, result, t.Length, l.Length);
			return result;
		}
		
		/// <summary> Translate a method which just returns a property.</summary>
		private IVal translatePropertyAccess(AptMethodCallExpression expr, bool valueUsed, LabelTuple yesBranch, LabelTuple noBranch)
		{
			// We optimize the case if the property invocation or access
			// is restricted to a simple reference to a persistent field.
			// This adds a little bit of performance for gets and sets,
			// as we do not use the runtime perspective here.
			if (expr.Kind == AptObjectConstants.EXPR_PROPERTY_ACCESS)
			{
				AptMethod method = expr.Method;
				// Inlining needs a resolved non-virtual method with no target and a body of
				// exactly one return statement whose value is a field reference. Any other shape
				// falls through to translateMethodCall.
				if (method != null && !method.Virtual && expr.Target == null)
				{
					// there is no virtual target
					AptCompoundStatement body = method.getBody();
					if (body != null)
					{						
						// and there is only an implementation with one statement.
						AptStatement[] stmts = body.Statements;
						if (stmts.Length == 1 && stmts[0].Kind == AptObjectConstants.STMT_RETURN)
						{
							AptExpression retVal = (AptExpression) ((AptReturnStatement) stmts[0]).ReturnExpression;
							// which is a simple return of the value.
							if (retVal.Kind == AptObjectConstants.EXPR_FIELD_REF)
							{
								// Just generate a simple reference, thus translating it as 
								// it were a simple field access.
								return translateSimpleReference((AptVariableAccessExpression) retVal, valueUsed, yesBranch, noBranch);
							}
						}
					}
				}
			}

			// In the general case, we translate it as a simple method call.
			return translateMethodCall(expr, valueUsed, yesBranch, noBranch);
		}

		/// <summary> Translate a method call.</summary>
		private IVal translateMethodCall(AptMethodCallExpression expr, bool valueUsed, LabelTuple yesBranch, LabelTuple noBranch)
		{
			// Operand layout: a target, when present, fills slot 0 and the arguments follow. So
			// t.m(a, b) gives [t, a, b], while m(a, b) gives [a, b].
			AptExpression[] args = expr.getArguments();
			int nOperands = (args == null) ? 0 : args.Length;
			AptExpression target = expr.Target;

			// Shift the operands if there is a target.
			if (target != null)
			{
				nOperands++;
			}

			IVal[] operands = new IVal[nOperands];
			int before = 0;
			if (target != null)
			{
				operands[before++] = translate(target, true, null, null);
			}
			
			int after = 0;
			// before walks the operand slots and after walks the arguments; the two differ by one
			// only when a target took slot 0.
			for (; before < nOperands; after++, before++)
			{
				operands[before] = translate(args[after], true, null, null);
			}
			
			// All operands are translated before the CallTuple, so their tuples come before the
			// call.
			CallTuple callTuple = new CallTuple(operands, linkAfter, expr);
			linkAfter = callTuple;
			
			// WARN: Note that this code does not really match the current
				// runtime exception system.  In the version 2.0 of the runtime
			// exceptions system this code will be brought up to date.
			AptMethod method = expr.Method;
			if (method != null)
			{
				// Each declared exception is mapped to a handler through the statement translator,
				// the error handler labels are appended, and one PGotoTuple after the call lists
				// all these targets.
				AptClass[] exceptions = method.DeclaredExceptions;
				if (exceptions != null && exceptions.Length != 0)
				{
					ITuple[] tarray = new ITuple[exceptions.Length];
					for (int i = 0; i < tarray.Length; i++)
					{
						tarray[i] = stmtTrans.findHandler(exceptions[i]);
					}
					LabelTuple[] unchecked_exception = stmtTrans.exceptions.findErrorHandler();
					linkAfter = new PGotoTuple(mergeTargets(tarray, unchecked_exception), linkAfter, expr);
				}
				else
				{
					// Even if the method does not declare any exceptions, the method call
					// might cause an runtime error, which then might be handled by a
					// error handler and thus require an PGotoTuple.
					LabelTuple[] unchecked_exception = stmtTrans.exceptions.findErrorHandler();
					if (unchecked_exception != null && unchecked_exception.Length > 0)
					{
						linkAfter = new PGotoTuple(unchecked_exception, linkAfter, expr);
					}
				}
			}
			else
			{
				// When no method is resolved, every handler the statement translator reports
				// becomes a target.
				LabelTuple[] allHandlers = stmtTrans.findAllHandlers();
				if (allHandlers != null && allHandlers.Length != 0)
				{
					linkAfter = new PGotoTuple(allHandlers, linkAfter, expr);
				}
			}
			
			// The temp is bound to the CallTuple even when a PGotoTuple now heads the chain. The
			// result comes from the call, while any IfTuple from applyCasts follows the
			// PGotoTuple.
			ITempVariable result = setupResultTemp(callTuple);
			return applyCasts(result, expr, valueUsed, yesBranch, noBranch);
		}

		/// <summary> Translate a constructor call.</summary>
		private IVal translateConstructorCall(AptConstructorInvocationExpression expr, bool valueUsed, LabelTuple yesBranch, LabelTuple noBranch)
		{
			AptExpression[] args = expr.getArguments();
			// Constructor invocations have no target, so the arguments fill the operand array from
			// slot 0.
			int nOperands = (args == null) ? 0 : args.Length;
			IVal[] operands = new IVal[nOperands];
			int i = 0;
			for (; i < nOperands; i++)
			{
				operands[i] = translate(args[i], true, null, null);
			}
			
			CallTuple callTuple = new CallTuple(operands, linkAfter, expr);
			linkAfter = callTuple;
			
			// WARN: Note that this code does not really match the current
				// runtime exception system.  In the version 2.0 of the runtime
			// exceptions system this code will be brought up to date.
			AptMethod method = expr.Method;
			// Only declared exceptions produce a PGotoTuple here; unlike translateMethodCall,
			// error handlers are not added.
			if (method != null)
			{
				AptClass[] exceptions = method.DeclaredExceptions;
				if (exceptions != null && exceptions.Length != 0)
				{
					ITuple[] tarray = new ITuple[exceptions.Length];
					for (i = 0; i < tarray.Length; i++)
					{
						tarray[i] = stmtTrans.findHandler(exceptions[i]);
					}
					linkAfter = new PGotoTuple(tarray, linkAfter, expr);
				}
			}
			
			ITempVariable result = setupResultTemp(callTuple);
			return applyCasts(result, expr, valueUsed, yesBranch, noBranch);
		}

		/// <summary> Translate a new expression.</summary>
		private IVal translateNew(AptObjectCreationExpression expr, bool valueUsed, LabelTuple yesBranch, LabelTuple noBranch)
		{
			AptExpression[] args = expr.getArguments();
			int nOperands = (args == null) ? 0 : args.Length;
			// Uses the same target-first operand layout as translateMethodCall, and the same
			// declared-exceptions-only rule as translateConstructorCall; the result temp is bound
			// to the NewTuple.
			AptExpression target = expr.Target;
			
			// Shift the operands if there is a target.
			if (target != null)
			{
				nOperands++;
			}
			
			IVal[] operands = new IVal[nOperands];
			int before = 0;
			if (target != null)
			{
				operands[before++] = translate(target, true, null, null);
			}
			
			int after = 0;
			for (; before < nOperands; after++, before++)
			{
				operands[before] = translate(args[after], true, null, null);
			}
			
			ExprTuple newTuple = new NewTuple(operands, linkAfter, expr);
			linkAfter = newTuple;

			// WARN: same problem as mentioned above!
			AptMethod method = expr.Method;
			if (method != null)
			{
				AptClass[] exceptions = method.DeclaredExceptions;
				if (exceptions != null && exceptions.Length != 0)
				{
					ITuple[] tarray = new ITuple[exceptions.Length];
					for (int i = 0; i < tarray.Length; i++)
					{
						tarray[i] = stmtTrans.findHandler(exceptions[i]);
					}
					linkAfter = new PGotoTuple(tarray, linkAfter, expr);
				}
			}
			
			ITempVariable result = setupResultTemp(newTuple);
			return applyCasts(result, expr, valueUsed, yesBranch, noBranch);
		}

		/// <summary> Translate an expression which allocates a new array.</summary>
		private IVal translateNewArray(AptArrayCreationExpression expr, bool valueUsed, LabelTuple yesBranch, LabelTuple noBranch)
		{
			NewArrayTuple newArray;

			AptExpression[] exprs = expr.Dimensions;
			// Each dimension expression is translated in order and becomes one operand; no
			// dimensions give an empty operand array.
			int nOperands = (exprs == null) ? 0 : exprs.Length;
			IVal[] operands = new IVal[nOperands];
			int i = 0;
			for (; i < nOperands; i++)
			{
				operands[i] = translate(exprs[i], true, null, null);
			}
			
			AptArrayInitializerExpression initExpr = expr.Initializer;
			newArray = translateNewArray(expr, operands, initExpr);
			// The element stores chain from the allocation, and later code from the last store.
			linkAfter = newArray;
			
			// Carefully put this value in the temp before any initialization
			// occurs as it might need the result.
			IVar holder = setupResultTemp(newArray);
			if (initExpr != null)
			{
				translateArrayInitializer(initExpr, holder);
			}

			// The expression's value is the array's temp, not the last element store.
			return applyCasts(holder, expr, valueUsed, yesBranch, noBranch);
		}

		/// <summary>
		/// Builds the NewArrayTuple but does not make it the tail; callers set linkAfter
		/// themselves. Initializer values are translated here, so their tuples come before the
		/// allocation.
		/// </summary>
		private NewArrayTuple translateNewArray(AptExpression expr, IVal[] operands, AptArrayInitializerExpression initExpr)
		{
			NewArrayTuple tuple;

			IVal[] initVal = null;
			bool constant = false;
			if (initExpr != null)
			{
				AptExpression[] initializers = initExpr.Initializers;
				util.SafeArrayList vals = new util.SafeArrayList();
				// The array counts as constant only when every initializer value is constant. An
				// empty initializer list leaves it true with an empty value array; no initializer
				// at all gives null values and false.
				constant = true;
				for (int i = 0; i < initializers.Length; i++)
				{
					IVal val = translate(initializers[i], true, null, null);
					if (!val.Constant)
					{
						constant = false;
					}
					vals.add(val);
				}
				initVal = (IVal[]) vals.toArray(new IVal[vals.size()]);
			}
			
			tuple = new NewArrayTuple(operands, linkAfter, expr, initVal, constant);
			return tuple;
		}

		/// <summary> Translate a simple reference.
		/// These are references without a base object.
		/// Kinds are:<br>
		/// EXPR_VAR_REF,<br>
		/// EXPR_VAR_SET,<br>
		/// </summary>
		private IVal translateSimpleReference(AptVariableAccessExpression expr, bool valueUsed, LabelTuple yesBranch, LabelTuple noBranch)
		{
			AptVariable decl = expr.Variable;
			IVal var = null;
			if (decl != null)
			{
				// A declared variable is first looked up as a user variable; if it is not found,
				// it is added to the value table as a member variable.
				var = vt.findUserVariable(decl);
				if (var == null)
				{
					// Member variable.
					var = vt.addMemberVariable(decl);
				}
				
				// can we reference the field directly, if it is a constant?
				AptExpression val;
				// A const object field whose initializer is a constant expression is replaced by
				// that initializer's value, and no access tuple is emitted.
				if (decl.Const && decl.ObjectField && (val = decl.InitValue) != null && val.Constant)
				{					
					// just redirect to the value
					var = translate(val, true, null, null);
				}
				else
				{
					// create the variable access tuple
					linkAfter = new VariableAccessTuple((IVar) var, linkAfter, expr);
					((AptExpressionImpl) expr).Bits = AptObjectImpl.ARGUMENTS_CLEANED | AptObjectImpl.ARGUMENTS_RESOLVED;
				}
			}
			else
			{
				// Without a declaration there is nothing to look up, so a pseudo value of the
				// expression's type stands in.
				var = vt.pseudo(expr.Type);
			}
			
			return applyCasts(var, expr, valueUsed, yesBranch, noBranch);
		}

      
      /// <summary> Translate a sizeof expression.
      /// </summary>                     
      private IVal translateSizeofExpression(AptAccessExpression expr, bool valueUsed, LabelTuple yesBranch, LabelTuple noBranch)
		{
			AptExpression operandExpr = expr.Reference;

			// translate expression of ptr or string operand, need to count bytes
			IVal operand = translate(operandExpr, true, null, null);

			ExprTuple lengthExpr = new LengthTuple(operand, linkAfter, expr);
			linkAfter = lengthExpr;
			// The result temp is returned directly; valueUsed and the branch labels are not read.
			IVal val = setupResultTemp(lengthExpr);

			return val;
		}


		/// <summary> Translate a field reference with a base object.</summary>
		private IVal translateFieldReference(AptVariableAccessExpression expr, bool valueUsed, LabelTuple yesBranch, LabelTuple noBranch)
		{
			AptExpression refExpr = expr.Reference;
			AptVariable var = expr.Variable;
			IVal referenced = null;
			if (var != null)
			{
				// can we reference the field directly, if it is a constant?
				if (var.Const && var.ObjectField)
				{
					// A const object field whose initializer is not constant still drops its base
					// expression, so it takes the direct lookup path below.
					AptExpression val = var.InitValue;
					if (val != null && val.Constant)
					{
						// just redirect to the value
						return translate(val, true, null, null);
					}
					refExpr = null;
				}

				// can we avoid using the base reference for a field access?
				if (refExpr == null || refExpr.Kind == AptObjectConstants.EXPR_REF_THIS)
				{
					// Optimization: We do not need the reference anymore
					referenced = vt.findUserVariable(var);
					// Clearing refExpr also sends this-based accesses down the direct path, so
					// this.f and f both produce a VariableAccessTuple on the same lookup.
					refExpr = null;
					if (referenced == null)
					{
						referenced = vt.addMemberVariable(var);
					}
				}
				else
				{
					// For any other base, the field is represented by a pseudo value of the
					// expression's type, and the access goes through a MemberAccessTuple on the
					// base value.
					referenced = vt.pseudo(expr.Type);
				}
			}
			else
			{
				referenced = vt.pseudo(expr.Type);
			}

			// A member access yields the MemberAccessTuple's temp, and a direct access yields the
			// variable itself.
			if (refExpr != null)
			{
				IVal refVal = translate(refExpr, true, null, null);
				MemberAccessTuple memberTuple = new MemberAccessTuple(refVal, referenced, linkAfter, expr);
				linkAfter = memberTuple;
				referenced = applyCasts(setupResultTemp(memberTuple), expr, valueUsed, yesBranch, noBranch);
			}
			else
			{			
				// Gets non-shared variables, and also global variable access (no reference and no this expr)
				linkAfter = new VariableAccessTuple((IVar) referenced, linkAfter, expr);
				((AptExpressionImpl) expr).Bits = AptObjectImpl.ARGUMENTS_CLEANED | AptObjectImpl.ARGUMENTS_RESOLVED;
				referenced = applyCasts(referenced, expr, valueUsed, yesBranch, noBranch);
			}
			
			return referenced;
		}


		/// <summary>
		/// Process the array initializers initializing a given array.
		/// In multi dimensional arrays, this is called recursively.
		/// </summary>
		private IVal translateArrayInitializer(AptArrayInitializerExpression expr)
		{
			// Elements are translated for their values only. An element that yields a TempVariable
			// has its source tuple marked as used, and each element node has its Bits set to
			// cleaned and resolved.
			AptExpression[] initializers = expr.Initializers;

			((AptExpressionImpl)expr).Bits = AptObjectImpl.ARGUMENTS_CLEANED | AptObjectImpl.ARGUMENTS_RESOLVED;
			for (int i = 0; i < initializers.Length; i++)
			{
				IVal init = translate(initializers[i], true, null, null);

				if (init is TempVariable)
				{
					TempVariable tv = (TempVariable) init;
					tuples.Tuple t = (tuples.Tuple) tv.sourceTuple();
					t.setAsUsed();					
				}
					
				((AptExpressionImpl)initializers[i]).Bits = AptObjectImpl.ARGUMENTS_CLEANED | AptObjectImpl.ARGUMENTS_RESOLVED;
			}

			// No array is built here, so a pseudo value of the initializer's type is the result.
			return vt.pseudo(expr.Type);
		}


		/// <summary>
		/// Process the array initializers initializing a given array.
		/// In multi dimensional arrays, this is called recursively.
		/// </summary>
		private void translateArrayInitializer(AptArrayInitializerExpression expr, IVal arr)
		{
			AptExpression[] initializers = expr.Initializers;

			((AptExpressionImpl)expr).Bits = AptObjectImpl.ARGUMENTS_CLEANED | AptObjectImpl.ARGUMENTS_RESOLVED;
			for (int i = 0; i < initializers.Length; i++)
			{
				IVal init = translate(initializers[i], true, null, null);
				// Element i becomes an IndexingTuple on arr with index I4Constant(i) and its own
				// temp, followed by an AssignmentTuple of the element value to that temp, chained
				// directly after it. So {x, y} gives index 0 with x, then index 1 with y.
				IndexingTuple indexingExpr = new IndexingTuple(arr, new I4Constant(i), linkAfter, initializers[i]);
				IVar index = setupResultTemp(indexingExpr);
				AssignmentTuple assigningExpr = new AssignmentTuple(index, init, indexingExpr, initializers[i]);
				// The tail advances for each element, so element i+1's tuples follow element i's
				// assignment.
				linkAfter = assigningExpr;
			}
		}

		/// <summary>
		/// Make a temp variable.
		/// </summary>
		private ITempVariable setupResultTemp(ExprTuple exprTuple)
		{
			// The temp takes the tuple's back-end type and is created from the tuple, and the
			// tuple's ResultVar then points to it, so each refers to the other.
			ITempVariable temp = vt.addTempVariable(exprTuple.backEndType(), exprTuple);
			exprTuple.ResultVar = temp;
			return temp;
		}

		/// <summary>
		/// translate Expressions into a DFG.
		/// </summary>
		internal APT_Expr_Translator(APT_Stmt_Translator stmtTrans, ValueTable vt, ITuple linkAfter)
		{
			// The initial linkAfter is the tuple that the first translated expression is chained
			// after.
			this.vt = vt;
			this.stmtTrans = stmtTrans;
			this.linkAfter = linkAfter;
		}

		/// <summary> From an interface, get a mapping between int values and corresponding
		/// field names.  This is to determine how an integer kind value maps
		/// to a symbolic name.
		/// </summary>
		private static Hashtable getInterfaceFields(System.Type c)
		{
			Hashtable pairs = new Hashtable();
			// Declared fields of every visibility, both static and instance, are read; for static
			// fields the Type passed as target is ignored.
			FieldInfo[] fields = c.GetFields(System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
			for (int i = 0; i < fields.Length; i++)
			{
				try
				{
					// An int-valued field is recorded under its value, and when two fields share a
					// value, the later one in the array replaces the name. A field that raises
					// ArgumentException or UnauthorizedAccessException is skipped.
					int fieldValue = (int) fields[i].GetValue(c);
					pairs[fieldValue] = fields[i].Name;
				}
				catch (System.ArgumentException)
				{
				}
				catch (System.UnauthorizedAccessException)
				{
				}
			}
			return pairs;
		}
		static APT_Expr_Translator()
		{
			// Runs once, before the class is first used, so getKindName always has a table to
			// read.
			ourAptKinds = getInterfaceFields(typeof(AptObject));
		}
	}
}
