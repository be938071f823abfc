using System.Collections;

namespace Elrevia.Together.DrawingSurface
{
	/// <summary>
	/// Interface implemented by the drawing that builds and knows about 
	/// segments with shapes in between.
	/// </summary>
	public interface IPathContainer
	{
		/// <summary>
		/// Returns the segments between shapes, used for routing paths.
		/// </summary>
		ICollection getPathSegments();
	}	
}
