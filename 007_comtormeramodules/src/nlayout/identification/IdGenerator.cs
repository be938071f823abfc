/*
 * Hands out white and gray ids with their start values and a BadId marker. It tests which kind an
 * id is, and only GrayId is settable.
 */
using com.tormera.modules.nlayout.graph.structure;

namespace com.tormera.modules.nlayout.identification 
{
	///
	/// @see GraphElementId
	///
	public interface IdGenerator
	{
		GraphElementId WhiteId
		{
			get;	
		}

		GraphElementId GrayId
		{
			get; 
			set;
		}

		GraphElementId StartWhiteId
		{
			get;
		}
  
		GraphElementId StartGrayId
		{
			get;
		}

		GraphElementId BadId
		{
			get;
		}

		bool isIdWhite(GraphElementId id);

		bool isIdGray(GraphElementId id);
	}
}
