using Elrevia.Together.DesignPatterns.Core.Templet;
using Elrevia.Together.DesignPatterns.Core.Templet.Engine;

namespace Elrevia.Together.DesignPatterns.Core.Templet.Engine.Executors
{
	/// <summary>
	/// Executes endforeach statements.
	/// </summary>
	internal class EndForeachStatementExecutor : AbstractStatementExecutor
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public EndForeachStatementExecutor(TempletStatement objStatement) : base(objStatement)
		{
		}
		
		/// <summary>
		/// Execution
		/// </summary>
		protected internal override bool DoExecute()
		{
			// There is no work to do here. The loop-back happens in the context because Next
			// returns Continue.
			return true;
		}

		/// <summary>
		/// Next statement to be executed.
		/// </summary>
		public override TempletNextStatement Next
		{
			get
			{
				// Continue makes the engine jump back to the matching foreach, which then runs
				// again and decides whether the loop goes on.
				return TempletNextStatement.Continue;
			}
		}
	}
}
