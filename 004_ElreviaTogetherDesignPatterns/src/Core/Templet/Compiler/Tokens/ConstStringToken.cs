/*
 * Expression token whose value is always its own source text, typed as a string, and which can
 * never be assigned.
 */
using Elrevia.Together.DesignPatterns.InternalAPI.Templet;

namespace Elrevia.Together.DesignPatterns.Core.Templet.Compiler.Tokens
{
	/// <summary>
	/// A read-only expression token holding a constant string.
	/// </summary>
	internal class ConstStringToken : AbstractExpressionToken
	{
		//--------------------------------------------------------------------
		//--------------------------------------------------------------------
		#region Constructor
		public ConstStringToken(
			TempletExpression	objOwner,
			string				sSource) : base(objOwner, sSource)
		{
		}
		#endregion
		//--------------------------------------------------------------------
		//--------------------------------------------------------------------
		#region Overriden methods

		protected override TempletVariableType DoGetValueType()
		{
			return TempletVariableType.TVT_String;
		}

		protected override object DoGetValue()
		{
			return SourceText;
		}

		protected override object[] DoGetValues()
		{
			// Values wraps the same source text in a one-element array.
			return new object[] {SourceText};
		}

		/// <summary>
		/// Assignments are ignored; since DoCanSetValue returns false, TempletExpression reports an
		/// error instead of calling this.
		/// </summary>
		protected override void DoSetValue(object objValue)
		{
			// do nothing
		}

		protected override bool DoCanSetValue(object objValue)
		{
			return false;
		}

		protected override bool DoIsReadOnly()
		{
			return true;
		}
		#endregion
	}
}
