using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.DesignPatterns.Core.Pattern;
using Elrevia.Together.DesignPatterns.InternalAPI.Templet;
using Elrevia.Together.DesignPatterns.InternalAPI.Registry;

namespace Elrevia.Together.DesignPatterns.Core.Templet.Engine.Executors
{
	/// <summary>
	/// Abstract instruction statement executor.
	/// </summary>
	internal abstract class AbstractStatementExecutor
	{
		// The statement to execute
		private TempletStatement m_objStatement;

		protected abstract internal bool DoExecute();
		
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="objStatement"></param>
		protected AbstractStatementExecutor(TempletStatement objStatement)
		{
			m_objStatement = objStatement;
		}

		/// <summary>
		/// Execute the statement.
		/// </summary>
		/// <returns>TRUE if the statement was executed. FALSE otherwise.</returns>
		public bool Execute()
		{
			bool bResult;
			// Any exception from a statement is turned into an executor error and a false result,
			// so template execution never throws out of Execute.
			try
			{
				bResult = DoExecute();
			}
			catch(System.Exception ex)
			{
				m_objStatement.Context.AddError(TempletErrorType.Executor,DPResources.GetString("$error_exception"),
					ex.Message,ex.StackTrace);
				bResult = false;
			}
			return bResult;
		}

		/// <summary>
		/// Adds an error for an exception.
		/// </summary>
		/// <param name="ex"></param>
		internal void AddError(System.Exception ex)
		{
			m_objStatement.Context.AddError(TempletErrorType.Executor,DPResources.GetString("$error_exception"),
					ex.Message,ex.StackTrace);
		}
		
		/// <summary>
		/// Next statement to execute.
		/// </summary>
		public virtual TempletNextStatement Next
		{
			// By default execution goes on to the following statement; flow-control executors
			// override this.
			get {return TempletNextStatement.Next;}
		}

		/// <summary>
		/// The statement.
		/// </summary>
		protected TempletStatement Statement
		{
			get {return m_objStatement;}
		}		
	}
}
