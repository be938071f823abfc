using System;
using Elrevia.Together.DesignPatterns.InternalAPI.Templet;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DesignPatterns.Core.Templet.Compiler.Tokens
{
	/// <summary>
	/// Symbol for the variables of the templet.
	/// </summary>
	internal class VariableToken : AbstractExpressionToken
	{
		// Defined variable
		private ITempletVariable m_objVariable;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="objOwner"></param>
		/// <param name="sSource"></param>
		/// <param name="objVariable"></param>
		public VariableToken(TempletExpression objOwner, string sSource, ITempletVariable objVariable) : base(objOwner,sSource)
		{
			m_objVariable = objVariable;
		}

		/// <summary>
		/// Gets value type.
		/// </summary>
		/// <returns></returns>
		protected override TempletVariableType DoGetValueType()
		{
			return m_objVariable.Type;
		}

		/// <summary>
		/// Gets value.
		/// </summary>
		/// <returns></returns>
		protected override object DoGetValue()
		{
			// A stored array stands for several values, and reading one value takes its first
			// element, or null when the array is empty.
			if(m_objVariable.Value is object[])
			{
				object[] oValue = m_objVariable.Value as object[];

				if(oValue.Length>0)
				{
					return oValue[0];
				}
				else
				{
					return null;
				}
			}
			else
				return m_objVariable.Value;
		}

		/// <summary>
		/// Gets values.
		/// </summary>
		/// <returns></returns>
		protected override object[] DoGetValues()
		{
			// A stored array is returned as it is, a single value is wrapped, and null gives an
			// empty array.
			if(m_objVariable.Value is object[])
			{
				return m_objVariable.Value as object[];
			}
			else if(m_objVariable.Value != null)
			{
				return new object[]{m_objVariable.Value};
			}
			else
				return new object[0];
		}

		/// <summary>
		/// Sets value.
		/// </summary>
		/// <param name="objValue"></param>
		protected override void DoSetValue(object objValue)
		{
			// A value of the wrong type is not stored; it is reported as an executor error at this
			// token's source text.
			if(this.CanSetValue(objValue))
			{
				m_objVariable.Value = objValue;
			}
			else
			{
				Owner.Context.AddError(TempletErrorType.Executor, 
				DPResources.GetString("$error_bad_assign_type"),
				"",
				SourceText);
			}
		}

		/// <summary>
		/// Can set value.
		/// </summary>
		/// <param name="objValue"></param>
		/// <returns></returns>
		protected override bool DoCanSetValue(object objValue)
		{
			bool bResult = false;

			// Only string and model element variables can be assigned, and every other type
			// refuses every value.
			switch(m_objVariable.Type)
			{
				case TempletVariableType.TVT_String :
					bResult = objValue is string;
					break;
				case TempletVariableType.TVT_ModelElement :
					// An Element or an array of Elements is accepted, which matches the array
					// handling in DoGetValue and DoGetValues.
					bResult = objValue is Element || objValue is Element[];
					break;
				default:
					break;
			}

			return bResult;
		}

		/// <summary>
		/// Is read only ?
		/// </summary>
		/// <returns></returns>
		protected override bool DoIsReadOnly()
		{
			return false;
		}
	}
}
