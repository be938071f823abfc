using System.Collections;
using Elrevia.SCI.Impl.Delphi.DeepObjects.Factories;
using Elrevia.Studio.Delphi.STAPI;

namespace Elrevia.SCI.Impl.Delphi.DeepObjects.Expressions
{
	/// <summary>
	/// Represents structure (record) initialization (Record_(x: 1; y: 2))
	/// in record creation (DERecord(id: 12; data: '12345..' )
	/// Used in first passes
	/// </summary>
	class DelphiExpressionStructInit : DelphiExpressionBase
	{
		/// <summary>
		/// List of IDelphiNodes representing elements initialization
		///</summary>
		private IEnumerable operandNodes;

		/// <summary>
		/// Ctor
		/// </summary>
		public DelphiExpressionStructInit(IDelphiNode node, ExpressionCreationContext context, IEnumerable operandNodes)
			: base(node, context)
		{
			this.operandNodes = operandNodes;
			_kind = SciExpressionKind.StructInit;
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
				
				// The record fields are converted again on each access; null initializer nodes are
				// dropped.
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
