/*
 * Adds validity flags for position and size, set through properties and read through methods.
 */
using com.tormera.modules.nlayout.graph;

namespace com.tormera.modules.nlayout.graph
{
	public interface VertexInfo : VertexDescriptor, GraphElementInfo
	{
		bool PositionisValid
		{
			set; 
		}

		bool SizeIsValid
		{
			set;		
		}

		bool positionIsValid();

		bool sizeIsValid();
	}
}
