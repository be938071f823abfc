/*
 * Closes an ifdef block in a templet; executing it does no work and always reports success.
 */
using Elrevia.Together.DesignPatterns.InternalAPI.Templet;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DesignPatterns.Core.Templet.Engine.Executors
{
	/// <summary>
	/// Executor for 'endifdef' templet statements.
	/// </summary>
	internal class EndIfDefStatementExecutor : AbstractStatementExecutor
	{
		public EndIfDefStatementExecutor(TempletStatement objStatement) : base(objStatement)
		{
		}

		/// <summary>
		/// The statement only serves as the marker that the matching search looks for when skipping
		/// an ifdef block.
		/// </summary>
		protected internal override bool DoExecute()
		{
			return true;
		}
	}
}
