using System;
using System.Collections;
using Elrevia.SCI.Impl.Delphi.DeepObjects.Factories;
using Elrevia.Studio.Delphi.STAPI;

namespace Elrevia.SCI.Impl.Delphi.DeepObjects.Expressions
{
	/// <summary>
	/// Represents type cast e.g. (integer)("123")
	///</summary>
	class DelphiExpressionTypeCast : DelphiExpressionBase, SciTypeCastExpression
	{
		/// <summary>
		/// Target type expression, e.g (ClassName)(Identifier)
		/// </summary>
		private SciTypeExpression castToExp;

		/// <summary>
		/// Casted expression, e.g. (ClassName)(Identifier)
		/// </summary>
		private SciExpression castWhatExp;

		/// <summary>
		/// Target type node, e.g (ClassName)(Identifier)
		/// </summary>
		private IDelphiNode castToNode;

		/// <summary>
		/// Casted node, e.g. (ClassName)(Identifier)
		/// </summary>
		private IDelphiNode castWhatNode;

		/// <summary>
		/// Ctor
		/// <param name="node"> Node kind == Node.Kind.TypeCast (kind = '(', MyNode = 'type', right = 'expression') </param>
		/// <param name="context">Expression creation context</param>
		/// <param name="castToNode">Target type node</param>
		/// <param name="castWhatNode">Expression being casted node</param>
		/// </summary>
		public DelphiExpressionTypeCast(IDelphiNode node, ExpressionCreationContext context, IDelphiNode castToNode, IDelphiNode castWhatNode)
			: base(node, context)
		{
			this.castToNode = castToNode;
			this.castWhatNode = castWhatNode;
		}

		#region AST creator methods
		///<value> Target type expression </value>
		SciTypeExpression SciTypeCastExpression.CastTo
		{
			get
			{
				if (castToExp == null)
				{
					object exprNode = NodeHelper.ConvertExpressionNode(
						castToNode, 
						DelphiExpressionFactory.Instance,
						new ExpressionCreationContext(this)
						);
					// A conversion result that is not a type expression gives null here unless the
					// fallback below applies.
					castToExp = exprNode as SciTypeExpression;

					// A plain reference, such as a class name, is rewrapped as a type reference
					// over the same node.
					if (castToExp == null && exprNode is SciReferenceExpression)
					{
						castToExp = new DelphiExpressionType(castToNode, new ExpressionCreationContext(this),castToNode);
					}
				}

				return castToExp;
			}
		}

		///<value> Expression being casted </value>
		SciExpression SciTypeCastExpression.CastWhat
		{
			get
			{
				// The cast operand is converted once and cached; a null result is converted again
				// on the next access.
				if (castWhatExp == null)
				{
					castWhatExp = (SciExpression) NodeHelper.ConvertExpressionNode(
						castWhatNode, 
						DelphiExpressionFactory.Instance,
						new ExpressionCreationContext(this)
						);
				}
				return castWhatExp;
			}
		}
		#endregion

		#region Overriden
		///<summary>
		///Gets operands as list of expressions: target type and casted expression
		///</summary>
		///<value> list of expressions </value>
		protected override IEnumerable GetOperands
		{
			get
			{
				// The order is always the target type first and the casted expression second, and
				// either may be null.
				return new ArrayList(
					new Object[]{AsSciTypeCastExpression.CastTo, AsSciTypeCastExpression.CastWhat}
					);
			}
		}
		#endregion

		#region Private
		private SciTypeCastExpression AsSciTypeCastExpression
		{
			get
			{
				return this;
			}
		}
		#endregion
	}
}
