using System.Collections;
using Elrevia.SCI.Impl.Delphi.DeepObjects.Factories;
using Elrevia.Studio.Delphi.STAPI;

namespace Elrevia.SCI.Impl.Delphi.DeepObjects.Expressions
{
    /// <summary>
	/// Represents array initialization i.e [a; 1; b]
	/// Used in first passes
	///</summary>

	class DelphiExpressionArrayInit : DelphiExpressionBase
	{
		/// <summary>
		/// List of IDelphiNodes representing operands of operator
		///</summary>
		private IEnumerable operandNodes;

		/// <summary>
		/// Ctor
		/// </summary>
		public DelphiExpressionArrayInit(IDelphiNode node, ExpressionCreationContext context, IEnumerable operandNodes)
			: base(node, context)
		{
			this.operandNodes = operandNodes;
			_kind = SciExpressionKind.ArrayInit;
		}

		#region Overriden
		///<summary>
		///Gets operands as list of SciExpressions
		///</summary>
		///<value> list of SciExpressions </value>
		protected override IEnumerable GetOperands
		{
			get
			{
				ArrayList operands = new ArrayList();
				
				// A new list of expressions is built on every access, so the operands are not
				// identical objects across calls.
				foreach (IDelphiNode node in operandNodes)
				{
					// Null entries are skipped, so the operand count can be smaller than the node
					// count.
					if (node != null) // in some cases nodes contain null
					{
						operands.Add(
						(SciExpression) NodeHelper.ConvertExpressionNode(
						node, 
						DelphiExpressionFactory.Instance,
						new ExpressionCreationContext(this))
						);
					}
				}

				return operands;
			}
		}
		#endregion
	}
}
