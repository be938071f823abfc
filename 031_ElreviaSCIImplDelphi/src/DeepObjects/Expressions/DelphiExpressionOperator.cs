using System;
using System.Collections;
using Elrevia.SCI.Impl.Delphi.DeepObjects.Factories;
using Elrevia.Studio.Delphi.STAPI;
using Elrevia.SCI.Impl.Delphi.DeepObjects.DeepResolver;

namespace Elrevia.SCI.Impl.Delphi.DeepObjects.Expressions
{
	/// <summary>
	/// Represents binary or unary operator in code, like field + 1, 1+2, 
	/// 1, !true, ++abc
	/// Used in first passes
	/// </summary>
	class DelphiExpressionOperator : DelphiExpressionBase, SciExpression
	{
		/// <summary>
		/// Operands of the operator
		///</summary>
		private SciExpressionList operandExpressions;
		/// <summary>
		/// List of IDelphiNodes representing operands of operator
		///</summary>
		private ArrayList operandNodes = new ArrayList();

		/// <summary>
		/// Ctor
		/// </summary>
		/// <param name="node">Parser node of the expression. Node is located on the 'operator' ( + )</param>
		/// <param name="context">Expression creation context</param>
		/// <param name="operandNodes">Operands' nodes</param>
		public DelphiExpressionOperator(IDelphiNode node, ExpressionCreationContext context, IDelphiNode[] operandNodes)
			: base(node, context)
		{
			this.operandNodes.AddRange(operandNodes);
			_kind = DeepSciHelper.SciExpressionKindFromNode(NodeHelper, node);

            // The static table is filled lazily by the first instance created through this
            // constructor. Instances made through the other constructors rely on an earlier fill.
            if (logicalToBitwiseTable.Count == 0)
            {
                // The values are the bitwise kinds of the same operators (044: AssignAnd, AssignOr), and no
                // value is a key, so a second read keeps the kind.
                logicalToBitwiseTable.Add(SciExpressionKind.And, SciExpressionKind.AssignAnd);
                logicalToBitwiseTable.Add(SciExpressionKind.Or, SciExpressionKind.AssignOr);
                logicalToBitwiseTable.Add(SciExpressionKind.BitAnd, SciExpressionKind.AssignBitAnd);
                logicalToBitwiseTable.Add(SciExpressionKind.BitOr, SciExpressionKind.AssignBitOr);
            }
		}

		/// <summary>
		/// Ctor for TypeCreation
		/// </summary>
		public DelphiExpressionOperator(IDelphiNode node, ExpressionCreationContext context,
			SciExpressionKind kind, SciExpressionList operands, SciType type) : base(node, context)
		{
			_kind = kind;	
			operandExpressions = operands;
			_type = type;
		}

		///<summary>
		///Ctor for unary expressions e.g. ++i
		///</summary>
		public DelphiExpressionOperator(IDelphiNode node, ExpressionCreationContext context,
			SciExpressionKind kind, IDelphiNode op1, IDelphiNode op2)
			: base(node, context)
		{
			operandNodes.Add(op1);

			// The second operand is optional; for unary operators only the first operand is
			// stored.
			if (op2 != null)
			{
				operandNodes.Add(op2);
			}

			_kind = kind;
		}

        #region Private helpers & props

        /// <summary>
		/// If operator unconditional 'and', 'or' applied to non-boolean, it really could be BITWISE operator.
		/// This functions transforms boolean operator to bitwise operator, if the first operand of the operator
		/// is not boolean and returns it
		/// </summary>
		/// <param name="kindToTest">Operator kind to check and transform</param>
		/// <returns>Transformed operator if 1st operand not Boolean or 'kindToTest' </returns>
		private SciExpressionKind KindLogicalToBitwise(SciExpressionKind kindToTest)
		{
			if (!logicalToBitwiseTable.Contains(kindToTest))
				return kindToTest;

			// The decision uses only the first operand; a missing operand or an unknown type
			// leaves the kind unchanged.
			SciExpression op1 = ImplUtils.GetNthExpression(AsSciExpression.Operands, 0);
			if (op1 == null)
				return kindToTest;

			SciType type = op1.Type;
			if (type == null)
				return kindToTest;

			// Boolean operands keep the logical kind, and any other operand type switches to the
			// mapped kind.
			if (DelphiDeepResolver.IsBooleanType(type))
				return kindToTest;

			SciExpressionKind resultKind = (SciExpressionKind)logicalToBitwiseTable[kindToTest];

			return resultKind;
		}
		#endregion
		#region Overriden
		///<summary> Returns kind of the operator </summary>
		///<value> Kind of expression </value>
		SciExpressionKind SciExpression.Kind
		{
			get
			{
				// The kind is recalculated lazily from the node when it is unknown. The mapping is
				// then reapplied and stored on each read.
				if (_kind == SciExpressionKind.Unknown && MyNode != null)
					_kind = DeepSciHelper.SciExpressionKindFromNode(NodeHelper, MyNode);
                _kind = KindLogicalToBitwise(_kind);
				return _kind;
			}
		}

		///<summary>
		///Gets operands as list of SciExpressions
		///</summary>
		///<value> list of SciExpressions </value>
		protected override IEnumerable GetOperands
		{
			get
			{
				ArrayList operands = new ArrayList();
				try
				{
					// Operands given as expressions (the type-creation constructor) take priority
					// over operand nodes.
					if (operandExpressions == null)
					{
						foreach (IDelphiNode node in operandNodes)
						{
							SciExpression op = (SciExpression)NodeHelper.ConvertExpressionNode(
								node,
								DelphiExpressionFactory.Instance,
								new ExpressionCreationContext(this));

							operands.Add(op);
						}
					}
					else
					{
						foreach (SciExpression expr in operandExpressions.Expressions)
						{
							operands.Add(expr);
						}
					}
				}
				catch
				{
				}

				return operands;
			}
		}
		#endregion

        private static Hashtable logicalToBitwiseTable = new Hashtable();

    }
}
