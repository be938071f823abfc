/*
 * Declares checks on type and reference text, parameter nodes, and namespace deletion or renaming.
 */
using Elrevia.SCI.Impl.Common.Source;

namespace Elrevia.SCI.Impl.Common
{
	public interface Validation
	{
		bool IsValidTypeText(string tt);
		bool IsValidReferenceText(string rt); 
		bool IsValidParameterNode(INode n);
		bool CanDeleteNamespace(SourceNamespace ns);
		bool CanRenameNamespace(SourceNamespace ns, string new_name);
	}
}
