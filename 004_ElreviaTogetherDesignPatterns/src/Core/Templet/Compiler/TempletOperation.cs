using System;
using Elrevia.Together.DesignPatterns.InternalAPI.Templet;
using Elrevia.Together.DesignPatterns.Core.Templet.Engine;

namespace Elrevia.Together.DesignPatterns.Core.Templet.Compiler
{
	/// <summary>
	/// An operation of a templet statement property holding an expression.
	/// </summary>
	internal class TempletOperation : 
		Elrevia.Together.DesignPatterns.InternalAPI.Templet.ITempletOperation
	{
		//--------------------------------------------------------------------
		//--------------------------------------------------------------------
		#region Fields
		private TempletOperationType	m_enType;
		private string					m_sName;
		private TempletExpression		m_objExpression;
		private TempletStatementProperty	m_objOwner;
		#endregion
		//--------------------------------------------------------------------
		//--------------------------------------------------------------------

		#region Constructor
		
		public TempletOperation(
			TempletOperationType enType,
			string sName,
			TempletStatementProperty objOwner) 
		{
			m_enType = enType;
			m_sName = sName;
			m_objOwner = objOwner;

			// The expression is attached later through SetExpression, so Value is null until then.
			m_objExpression = null;
		}
		#endregion
		//--------------------------------------------------------------------
		//--------------------------------------------------------------------
		#region Public properties

		public TempletOperationType Type
		{
			get {return m_enType;}
		}
		
		public string Name
		{
			get {return m_sName;}
		}

		public ITempletExpression Value
		{
			get {return m_objExpression;}
		}

		/// <summary>
		/// Gets the templet's context.
		/// </summary>
		internal TempletContext Context
		{
			get {return m_objOwner.Context;}
		}

		/// <summary>
		/// Gets the statement property owning the operation.
		/// </summary>
		internal TempletStatementProperty Owner
		{
			get {return m_objOwner;}
		}

		#endregion
		//--------------------------------------------------------------------
		//--------------------------------------------------------------------
		#region Internal methods

		/// <summary>
		/// Sets the expression of the operation and makes the operation its owner.
		/// </summary>
		/// <param name="objExpression">
		/// The expression of the operation.
		/// </param>
		internal void SetExpression(
			TempletExpression objExpression
			)
		{
			m_objExpression = objExpression;
			// Sets the back-reference so the expression's Context resolves through this operation.
			objExpression.SetOwner(this);
		}

		#endregion
	}
}
