/*
 * Declares a searcher that builds descendant or ancestor inheritance trees for a class, and
 * exposes tree roots and the target class.
 */
using System.Collections;
using Elrevia.SCI;

namespace com.elrevia.refactoring.service.inheritance
{

	public interface InheritanceSearcher
	{
        InheritanceNode getDescendantsTree( SciClass cls );
        InheritanceNode getAncestorsTree( SciClass cls );
        ICollection Roots { get; }
        SciClass TargetClass { get; }
	}
}
