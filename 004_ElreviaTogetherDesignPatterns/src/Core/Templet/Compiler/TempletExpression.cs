using System;
using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.DesignPatterns.InternalAPI.Templet;
using Elrevia.Together.DesignPatterns.Core.Templet.Compiler.Tokens;
using Elrevia.Together.DesignPatterns.Core.Code;
using Elrevia.Together.DesignPatterns.Core.Templet.Engine;

namespace Elrevia.Together.DesignPatterns.Core.Templet.Compiler
{
	/// <summary>
	/// A compiled templet expression made of expression tokens.
	/// </summary>
	internal class TempletExpression : 
		Elrevia.Together.DesignPatterns.InternalAPI.Templet.ITempletExpression
	{
		#region Fields
		
		private	TempletOperation m_objOwner;
		private string m_sSourceText;
		private bool m_bMacro = false;

		private ArrayList m_arrTokens = new ArrayList();
		private Hashtable m_arrMacroTokens = new Hashtable();

		#endregion
		//--------------------------------------------------------------------
		//--------------------------------------------------------------------
		#region Constructor
		
		public TempletExpression(
			TempletOperation objOwner,
			string sSourceText) 
		{
			m_objOwner = objOwner;
			m_sSourceText = sSourceText;
		}
		#endregion
		//--------------------------------------------------------------------
		//--------------------------------------------------------------------
		#region Public Properties

		/// <summary>
		/// Gets the expression value type.
		/// Returns one of the following values:
		/// - TempletVariableType.String
		/// - TempletVariableType.Element
		/// - TempletVariableType.Unknown
		/// </summary>
		public TempletVariableType ValueType
		{
			get
			{
				TempletVariableType enValueType = TempletVariableType.TVT_Unknown;

				if (m_bMacro)
				{
					enValueType = TempletVariableType.TVT_String;
				}
				else if (FirstToken != null)
				{
					enValueType = FirstToken.ValueType;
				}

				return enValueType;
			}
		}

		/// <summary>
		/// Gets or sets the expression value.
		/// Returns one of the following: string, Element, or null.
		/// </summary>
		public object Value
		{
			get
			{
				object objResult = null;

				// Each macro is substituted in turn with its token's value; entity values use
				// their $name, qualified by namespace when it differs from the current parent's
				// namespace.
				if (m_bMacro)
				{
					string sResult = m_sSourceText;
					foreach (DictionaryEntry entry in m_arrMacroTokens)
					{
						string sMacro =  (string)entry.Key;
						AbstractExpressionToken oToken = (AbstractExpressionToken)entry.Value;

						string sValue;
						if (oToken.Value is Entity)
						{
							Entity elem = oToken.Value as Entity;
							sValue = (oToken.Value as PropertyMap).getPropertyValue("$name");
							if (SourceMetaclasses.IsSourceTopNode((Element)elem) && 
								this.Context.CurrentParent != null && 
								SourceMetaclasses.IsSourceAndNamespace((Element)elem))
							{
								string sCurrentParentNS = (Context.CurrentParent as PropertyMap).getPropertyValue("$Namespace");
								string sComputedNS = (elem as PropertyMap).getPropertyValue("$Namespace");
								// A null namespace, or the same namespace as the parent, leaves
								// the short name.
								if (sComputedNS != null && sComputedNS != sCurrentParentNS)
								{
									sValue = sComputedNS + "." + sValue;
								}
							}
						}
						else
						{
							sValue = oToken.Value as string;
						}
						// A null value aborts the whole expression, and Value returns null after
						// the error is recorded.
						if (sValue == null)
						{
							Context.AddError(
								TempletErrorType.Executor,
								DPResources.GetString("$error_null_concat"),
								oToken.SourceText,
								this.SourceText);
							sResult = null;
							break;
						}

						string sPrevResult = sResult;
                        // 1.5.2 Change! In the older versions (up to 1.5.1)
                        // the sResult was replaced with the sValue disregarding 
                        // the fact whether the values were the same and thus 
                        // leading to errors.
						sResult = StringUtil.ReplaceMacro(sResult, sMacro, sValue);
                        // Unchanged text means the registered macro was not found, which is an
                        // inconsistency, so it throws rather than silently continuing.
                        if (sResult == sPrevResult)
                        {
							throw new InvalidOperationException("The macro was reported to be used in the expression, but could not be located in it.");
                        }
					}

					objResult = sResult;
				}
				else if (this.TokenCount > 1)
				{
					// one reference chain Ex: component:.name

					string sValue = "";
					for (int i=0; i<this.TokenCount; i++)
					{
						AbstractExpressionToken oToken = this[i];
						string sPath = oToken.Value as string;
						if (sPath == null)
						{
							Context.AddError(
								TempletErrorType.Executor,
								DPResources.GetString("$error_null_concat"),
								oToken.SourceText,
								this.SourceText);
							sValue = null;
							break;
						}
						sValue += sPath;
					}
					objResult = sValue;
				}
				else if (this.TokenCount == 1)
				{
					// simple expression
					objResult = this.FirstToken.Value;
				}

				return objResult;
			}
			set
			{
				if (this.CanSetValue(value))
				{
					this.FirstToken.Value = value;
				}
				else
				{
					this.Context.AddError(
						TempletErrorType.Executor,
						DPResources.GetString("$error_bad_set_value"),
						"" + value,
						this.SourceText);
				}
			}
		}

		public object[] Values
		{
			get
			{
				// Only plain (non-macro) single-token expressions expose their multiple values;
				// others wrap the single computed value.
				return !m_bMacro && TokenCount == 1 ? 
					FirstToken.Values : 
					new object[] {Value};
			}
		}

		/// <summary>
		/// Checks if a value can be assigned to the expression.
		/// </summary>
		/// <param name="objValue">
		/// The value candiadate to be assigned to the expression.
		/// </param>
		/// <returns>
		/// true - the value can be assigned to the expression.
		/// else - otherwise.
		/// </returns>
		public bool CanSetValue(
			object objValue)
		{
			bool bResult = false;

			// Only a plain single-token expression whose token is writable can be assigned; macros
			// and chains are never settable.
			if (!m_bMacro && TokenCount != 0 && TokenCount <= 1 && !FirstToken.ReadOnly) // read only elements can not be set
			{
				bResult = FirstToken.CanSetValue(objValue);
			}

			return bResult;
		}

		#endregion
		//--------------------------------------------------------------------
		//--------------------------------------------------------------------
		#region Internal Properties

		/// <summary>
		/// Gets the templet's context.
		/// </summary>
		internal TempletContext Context
		{
			get {return m_objOwner.Context;}
		}

		/// <summary>
		/// Gets ths operation owning the expression.
		/// </summary>
		internal TempletOperation Owner
		{
			get {return m_objOwner;}
		}

		/// <summary>
		/// Sets the new operation owning the expression.
		/// </summary>
		/// <param name="objOwner">
		/// The new operation owning the expression.
		/// </param>
		internal void SetOwner(TempletOperation objOwner)
		{
			m_objOwner = objOwner;
		}

		/// <summary>
		/// Gets the source text used in compiler generating this expression.
		/// </summary>
		public string SourceText
		{
			get {return m_sSourceText;}
		}

		/// <summary>
		/// Gets the number of expression tokens.
		/// </summary>
		public int TokenCount
		{
			get {return m_arrTokens.Count;}
		}

		/// <summary>
		/// Gets an expression's token by its index.
		/// </summary>
		/// <param name="nIndex">
		/// The index in the token expression token list.
		/// </param>
		/// <returns>
		/// The expression token at the given index.
		/// </returns>
		public AbstractExpressionToken this[int nIndex]
		{
			get {return m_arrTokens[nIndex] as AbstractExpressionToken;}
		}

		/// <summary>
		/// Adds a new Token to the expression.
		/// </summary>
		/// <param name="objToken">
		/// The expression Token added to the expression.
		/// </param>
		internal void AddToken( AbstractExpressionToken objToken)
		{
			m_arrTokens.Add(objToken);
		}
		
		/// <summary>
		/// Adds a new macro token to the expression.
		/// </summary>
		/// <param name="objToken">
		/// The expression macro Token added to the expression.
		/// </param>
		/// <param name="macro">
		/// The macro value of the expression token.
		/// </param>
		internal void AddToken(
			AbstractExpressionToken objToken, 
			string macro)
		{
			m_arrTokens.Add(objToken);
			// The Hashtable throws on a duplicate macro key, so each macro may be registered once
			// per expression.
			m_arrMacroTokens.Add(macro, objToken);
		}

		/// <summary>
		/// Gets/Sets if the expression is a Macro.
		/// </summary>
		internal bool Macro
		{
			get {return m_bMacro;}
			set {m_bMacro = value;}
		}

		/// <summary>
		/// Gets the first expression token of the expression.
		/// </summary>
		internal AbstractExpressionToken FirstToken
		{
			get
			{
				AbstractExpressionToken objToken = null;

				int nTokenCount = m_arrTokens.Count;
				if (nTokenCount > 0)
					objToken = m_arrTokens[0] as AbstractExpressionToken;

				return objToken;
			}
		}
		#endregion
		//--------------------------------------------------------------------
		//--------------------------------------------------------------------
		#region Private Methods

		/// <summary>
		/// Checks if the expression chain is valid, all tokens 
		/// have the same type.
		/// </summary>
		/// <returns>
		/// true - the expression tokens have all the same type.
		/// false - otherwise.
		/// </returns>
		internal bool IsValidChain()
		{
			bool bResult = true;
			// Macro expressions are exempt because they always evaluate to a string.
			if (TokenCount > 1 && !m_bMacro)
			{
				// Check reference chain
				// Ex: component:.$name
				TempletVariableType enType = FirstToken.ValueType;
				for (int i=1; i<TokenCount; i++)
				{
					if (this[i].ValueType != enType)
					{
						Context.Compiler.AddError(
							DPResources.GetString("$error_bad_type_chain", this.SourceText),
							"",
							this[i].SourceText);
						bResult = false;
						break;
					}
				}
			}

			return bResult;
		}

		#endregion
	}

}
