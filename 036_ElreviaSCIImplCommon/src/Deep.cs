/*
 * Declares a hook that builds extra model objects from syntax nodes.
 */
using Elrevia.SCI.Impl.Common.Source;

namespace Elrevia.SCI.Impl.Common
{
	public interface Deep
	{
		SciObject CreateExtraObject(INode n, SourceFile file, SourceObject owner);
	}
}
