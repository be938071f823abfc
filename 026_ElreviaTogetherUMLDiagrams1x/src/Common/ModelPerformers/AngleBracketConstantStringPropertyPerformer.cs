using System;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers
{
	/// <summary>
	/// A constant resource string shown as a keyword label in angle brackets ("&lt;&lt;deploy&gt;&gt;").
	/// </summary>
	public class AngleBracketConstantStringPropertyPerformer : ConstantStringPropertyPerformer
	{
		public AngleBracketConstantStringPropertyPerformer(String valKey, IResProvider resProvider)
			: base(valKey, resProvider)
		{
		}

		protected override String formatResourceValue(String val)
		{
			return val == null ? null : "<<" + val + ">>";
		}
	}
}
