/*
 * Edge body as a list of EdgeSegment objects between start and end attach points, with core
 * segments kept apart from the full list. A body can be edited, joined with another body, moved,
 * bounded and checked for validity.
 */
using System.Collections;
using System.Drawing;

using com.tormera.modules.nlayout.geometry;

namespace com.tormera.modules.nlayout.graph.edge
{
	/// <summary>
	/// Represents the edge in terms of its segments and ends positions.
	/// </summary>
	public interface SimpleEdgeBody 
	{
		bool Empty
		{
			get;
		}

		bool Valid
		{
			get;
		}

		int CoreSegmentsAmount
		{
			get;
		}

		int SegmentsAmount
		{
			get;
		}

		Point StartAttach
		{
			get;
			set;
		}

		Point EndAttach
		{
			get;
			set;
		}

		/// <summary>
		/// Core segments are exposed as EdgeSegmentLine, while addSegment accepts any EdgeSegment,
		/// boxes included.
		/// </summary>
		EdgeSegmentLine FirstCoreSegment
		{
			get;
		}

		EdgeSegmentLine LastCoreSegment
		{
			get;
		}

		ArrayList StructureCopy
		{
			get;
		}

		IList segments();

		IList coreSegments();

		void reset(IList newBodyStructure);

		void addSegment(int index, EdgeSegment segment);

		void addSegment(EdgeSegment segment);

		void replenish(SimpleEdgeBody addition);

		void replenish(int index, SimpleEdgeBody addition);

		EdgeSegment getSegmentWithNo(int segmentNo);

		/// <summary>
		/// Takes a LineSegment named removeNos together with a segment type code such as
		/// EdgeSegmentConstants.LINE.
		/// </summary>
		void removeSegments(LineSegment removeNos, sbyte segmentType);

		void removeSegment(int index);

		void removeSegment(EdgeSegment segment);

		void separateSceleton();

		/// <summary>
		/// getTemplateTo writes into a caller-supplied list; completeBody also takes a template
		/// list.
		/// </summary>
		IList getTemplateTo(IList templateStorage);

		void completeBody(IList template);

		void positionAdornments();

		bool intersectsWithRectangle(Rectangle rect);

		Rectangle getBoundsTo(Rectangle storage);

		void applyParallelTranslation(int shiftX, int shiftY);

		bool startSegmentIsAttached(SimpleEdgeBody someBody);

		bool endSegmentIsAttached(SimpleEdgeBody someBody);

		void calculateDefaultBody();

		bool updateEnds();

		bool updateStart();

		bool updateEnd();

		bool validate();

		bool reduceBody();
	}

	/// <summary>
	/// Named bools for direction arguments: FORWARD is true, BACKWARD is false.
	/// </summary>
	public struct SimpleEdgeBodyConstants
	{
		public const bool FORWARD = true;
		public const bool BACKWARD = false;
	}
}
