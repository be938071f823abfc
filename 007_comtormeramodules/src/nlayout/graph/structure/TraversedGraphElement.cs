/*
 * Base traversal record: a settable graph element plus its read-only GraphElementId.
 */
using com.tormera.modules.nlayout.identification;

namespace com.tormera.modules.nlayout.graph.structure 
{
	public interface TraversedGraphElement
	{
		GraphElement GraphElement 
		{
			get;
			set;
		}

		GraphElementId Id 
		{
			get;		
		}
	}
}
