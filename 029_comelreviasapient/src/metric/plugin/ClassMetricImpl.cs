/*
 * Finds the outermost enclosing class of a declaration by following DeclaringClass links to their
 * end. A class with no declaring class is returned as itself, and any other object with none gives
 * null.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	/// <summary> 
	/// <para>Base class providing different utility methods</para>
	/// </summary>
	public abstract class ClassMetricImpl : ClassMetric
	{
		
		protected internal static AptClass getTopLevelType(AptObject ast)
		{
			AptClass topType = ast is AptClass ? (AptClass) ast : null;
			AptClass decl;
			for (; ast != null && (decl = ast.DeclaringClass) != null; ast = decl)
				topType = decl;
			
			return topType;
		}
	}
}
