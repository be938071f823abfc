using System.Collections;
using Elrevia.SCI;

namespace com.elrevia.refactoring.service.inheritance
{
	/// <summary>
	/// One class of an inheritance tree; ChildNodes holds the InheritanceNodes of its direct
	/// descendants or ancestors, depending on the tree.
	/// </summary>
	public interface InheritanceNode
	{
		SciClass SciClass { get; }

		ICollection ChildNodes { get; }
	}
}
