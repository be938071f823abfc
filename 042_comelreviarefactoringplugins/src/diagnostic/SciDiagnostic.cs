using Elrevia.SCI;

namespace com.elrevia.refactoring.plugins.diagnostic
{
	/// <summary>
	/// Short text of a model object for traces and exception messages.
	/// </summary>
	public class SciDiagnostic
	{
		/// <summary>
		/// An element gives its kind and qualified name, another object its type and text range,
		/// for example "Method a.B.c" or "SciReferenceExpression[10-12]".
		/// </summary>
		public static string toString(SciObject obj)
		{
			if (obj == null)
				return "null";
			if (obj is SciElement)
			{
				SciElement element = (SciElement)obj;
				return element.Kind + " " + element.QualifiedName;
			}
			SciTextPositions pos = obj.Positions;
			return obj.GetType().Name + "[" + pos.StartOffset + "-" + pos.EndOffset + "]";
		}
	}
}
