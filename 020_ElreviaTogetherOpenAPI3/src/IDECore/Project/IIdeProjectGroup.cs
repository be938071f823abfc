using System.Collections;

namespace Elrevia.Together.OpenAPI3.IDECore.Project
{
	/// <summary>A set of IDE projects, by name.</summary>
	public interface IIdeProjectGroup
	{
		int ProjectCount { get; }

		IIdeProject GetProject(string name);

		bool ContainsProject(string name);

		IIdeProjectEnumerator ProjectEnumerator { get; }

		ICollection Projects { get; }
	}
}
