using System.Collections;

namespace Elrevia.Together.OpenAPI3.IDECore.Project
{
	/// <summary>Enumerates IDE projects.</summary>
	public interface IIdeProjectEnumerator : IEnumerator
	{
		IIdeProject CurrentProject { get; }
	}
}
