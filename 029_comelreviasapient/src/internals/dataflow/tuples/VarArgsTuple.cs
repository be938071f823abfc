/*
 * Serves as the base for expression tuples that hold an operand array of any length. It keeps the
 * caller's array as is, and it can name the declaration being called together with that
 * declaration's overriders.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.internals.dataflow.flowgraph;

namespace com.elrevia.sapient.internals.dataflow.tuples
{
	public abstract class VarArgsTuple : ExprTuple
	{
		/// <summary>
		/// Returned whenever no called declaration exists, so every such caller receives the same
		/// empty instance.
		/// </summary>
		private static readonly AptDeclaration[] emptyDeclSet = new AptDeclaration[0];

		public AptDeclaration CalledDeclaration
		{
			get
			{
				// An expression gives its referenced declaration and an assert statement gives its
				// assertion error constructor; any other object yields null.
				AptObject aptObject = AptObject;
				if (aptObject is AptExpression)
				{
					return ((AptExpression)aptObject).ReferencedDeclaration;
				}
				if (aptObject is AptAssertStatement)
				{
					return ((AptAssertStatement)aptObject).AssertionErrorConstructor;
				}
				return null;
			}
		}

		public AptDeclaration[] CalledDeclarations
		{
			get
			{
				AptMethod aptMethod = (AptMethod)CalledDeclaration;
				if (aptMethod == null)
				{
					return emptyDeclSet;
				}
				// The called method comes first, then its overriders in order; for example, two
				// overriders give an array of three.
				AptMethod[] overriders = aptMethod.getOverriders();
				if (overriders.Length > 0)
				{
					AptDeclaration[] declarations = new AptDeclaration[overriders.Length + 1];
					declarations[0] = aptMethod;
					System.Array.Copy(overriders, 0, declarations, 1, overriders.Length);
					return declarations;
				}
				return new AptDeclaration[1] { aptMethod };
			}
		}

		/// <summary>
		/// Writes into the array passed to the constructor, so anyone holding that array sees the
		/// change.
		/// </summary>
		public void setOperand(int operandNumber, IVal val)
		{
			myOperands[operandNumber] = val;
		}

		protected internal VarArgsTuple(IVal[] operands, ITuple prevTuple, AptExpression associatedObject)
			: base(prevTuple, associatedObject)
		{
			myOperands = operands;
		}

		protected internal VarArgsTuple(IVal[] operands, int backEndTypeValue, ITuple prevTuple, AptObject associatedObject)
			: base(backEndTypeValue, prevTuple, associatedObject)
		{
			myOperands = operands;
		}
	}
}
