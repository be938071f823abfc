using Elrevia.SCI;

namespace com.elrevia.refactoring.plugins.util
{
	/// <summary>
	/// Compares model names with names the user typed.
	/// </summary>
	public class NameComparer
	{
		/// <summary>
		/// True when nsp is the namespace of the qualified name; the root namespace has the
		/// empty name. Case counts unless ignoreCase.
		/// </summary>
		public static bool CompareNamespaceName(SciNamespace nsp, string name, bool ignoreCase)
		{
			string nspName = nsp == null ? "" : nsp.QualifiedName ?? "";
			return string.Compare(nspName, name ?? "", ignoreCase) == 0;
		}
	}
}
