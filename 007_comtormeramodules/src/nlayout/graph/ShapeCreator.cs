using com.tormera.modules.nlayout.graph;

namespace com.tormera.modules.nlayout.graph 
{
	/// <summary>
	/// Shape creator is an auxiliary class, creating
	/// vertex shapes from an arbitrary area object.
	/// </summary>
	public interface ShapeCreator
	{
		/// <summary>
		/// Takes the area as a plain object so each diagram editor can pass its own area type.
		/// </summary>
		Shape createShape(object areaObject);
	}
}
