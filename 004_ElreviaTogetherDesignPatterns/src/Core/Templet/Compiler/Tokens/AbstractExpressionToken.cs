/*
 * Defines the base of every templet expression token, where each public member (ValueType, Value,
 * Values, ReadOnly, CanSetValue) forwards to a matching protected abstract Do method that a
 * subclass implements. Each token keeps the expression that owns it and the source text it was
 * compiled from. Context is reached through that owner expression, so the owner must be non-null
 * before Context is read.
 */
using System;
using Elrevia.Together.DesignPatterns.InternalAPI.Templet;
using Elrevia.Together.DesignPatterns.Core.Templet.Engine;

namespace Elrevia.Together.DesignPatterns.Core.Templet.Compiler.Tokens
{
	/// <summary>
	/// Base class of the tokens of a templet expression.
	/// </summary>
	internal abstract class AbstractExpressionToken
	{
		//--------------------------------------------------------------------
		//--------------------------------------------------------------------
		#region Abstract methods

		protected abstract TempletVariableType DoGetValueType();
		/// <summary>
		/// Value gives one result, while Values lets a token expose several; TempletExpression uses
		/// Values only for a single-token, non-macro expression.
		/// </summary>
		protected abstract object DoGetValue();
		protected abstract object[] DoGetValues();
		protected abstract void DoSetValue(object objValue);
		protected abstract bool DoCanSetValue(object objValue);
		protected abstract bool DoIsReadOnly();

		#endregion
		//--------------------------------------------------------------------
		//--------------------------------------------------------------------
		#region Fields
			
		private TempletExpression	m_objOwner;
		private string				m_sSource;

		#endregion
		//--------------------------------------------------------------------
		//--------------------------------------------------------------------
		#region Constructor

		protected AbstractExpressionToken(
			TempletExpression	objOwner,
			string				sSource)
		{
			// The owner is stored as given, and both Context and Owner depend on it.
			m_objOwner = objOwner;
			m_sSource  = sSource;
		}

		#endregion
		//--------------------------------------------------------------------
		//--------------------------------------------------------------------
		#region Public Methods

		public TempletVariableType ValueType
		{
			get {return DoGetValueType();}
		}

		public object Value
		{
			get {return DoGetValue();}
			// The setter forwards with no checks of its own; TempletExpression calls it only after
			// ReadOnly is false and CanSetValue returns true.
			set {DoSetValue(value);}
		}

		public object[] Values
		{
			get {return DoGetValues();}
		}

		public bool ReadOnly
		{
			get {return DoIsReadOnly();}
		}

		public bool CanSetValue(object objValue)
		{
			return DoCanSetValue(objValue);
		}

		/// <summary>
		/// Gets the expression token source text.
		/// </summary>
		public string SourceText
		{
			get {return m_sSource;}
		}

		#endregion
		//--------------------------------------------------------------------
		//--------------------------------------------------------------------
		#region Properties
		/// <summary>
		/// Gets the templet's context.
		/// </summary>
		internal TempletContext Context
		{
			// Every token in an expression shares the context of the operation that owns that
			// expression.
			get {return m_objOwner.Context;}
		}

		/// <summary>
		/// Gets the expression owning this token.
		/// </summary>
		internal TempletExpression Owner
		{
			get {return m_objOwner;}
		}

		#endregion
	}
}
