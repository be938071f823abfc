using Elrevia.Together.DesignPatterns.InternalAPI.Templet;
using Elrevia.Together.DesignPatterns.Core.Templet.Engine;

namespace Elrevia.Together.DesignPatterns.Core.Templet.Compiler
{
	/// <summary>
	/// Compiles all the statements of a templet.
	/// </summary>
	internal class TempletCompiler
	{
		#region Fields
		private	TempletContext	m_objContext;
		private TempletImpl		m_objTemplet;
		#endregion
		//--------------------------------------------------------------------
		//--------------------------------------------------------------------
		#region Constructor

		public TempletCompiler(TempletContext objContext) 
		{
			m_objContext = objContext;
			m_objTemplet = objContext.Templet as TempletImpl;
		}
		#endregion
		//--------------------------------------------------------------------
		//--------------------------------------------------------------------
		#region Public methods

		/// <summary>
		/// Compiles the templet.
		/// </summary>
		/// <returns>
		/// true - compilation successful.
		/// false - otherwise.
		/// </returns>
		public bool Compile()
		{
			bool result = true;
			// Compilation stops at the first failing statement, so errors are reported only for
			// the earliest bad statement.
			for (int i=0; i<m_objTemplet.StatementCount; i++)
			{
				TempletStatement objStatement = m_objTemplet.getStatement(i) as TempletStatement;
				if (! CompileStatement(objStatement))
				{
					result = false;
					break;
				}
			}

			return result;
		}

		/// <summary>
		/// Compiles the statement.
		/// </summary>
		/// <param name="objStatement">
		/// The statement to be compiled.
		/// </param>
		/// <returns>
		/// true - compilation successful.
		/// false - otherwise.
		/// </returns>
		private bool CompileStatement(
			TempletStatement objStatement
			)
		{
			bool result = true;
			StatementCompiler objComp = new StatementCompiler(objStatement);
			result = objComp.Compile();

			return result;
		}

		/// <summary>
		/// All errors are tagged as compiler errors in the shared context.
		/// </summary>
		internal void AddError(
			string sMessage,
			string sSource,
			string sDetail
			)
		{
			m_objContext.AddError(
				TempletErrorType.Compiler,
				sMessage,
				sSource,
				sDetail);
		}

		#endregion
	}

}
