using System.Collections;
using Elrevia.SCI.Impl.Delphi.DeepObjects.Factories;
using Elrevia.Studio.Delphi.STAPI;

namespace Elrevia.SCI.Impl.Delphi.DeepObjects.Expressions
{
	/// <summary>
	/// Represents passing of set or array as argument or constant i.p. [1,2,3], clrarray_of(Integer)[a; b; c]
	/// in code. Used in first pass only
	///</summary>

	class DelphiExpressionSetOrArray : DelphiExpressionBase
	{
		/// <summary>
		/// List of IDelphiNodes representing operands of operator.
		/// Operators are set elements or array elements
		///</summary>
		private IEnumerable operandNodes;

		/// <summary>
		/// Ctor
		/// </summary>
		public DelphiExpressionSetOrArray(IDelphiNode node, ExpressionCreationContext context, IEnumerable operandNodes)
			: base(node, context)
		{
			this.operandNodes = operandNodes;
			_kind = SciExpressionKind.SetOrArray;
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
				
				// Each call creates fresh expressions; null element nodes are skipped, so an empty
				// set gives an empty list.
				foreach (IDelphiNode node in operandNodes)
				{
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
