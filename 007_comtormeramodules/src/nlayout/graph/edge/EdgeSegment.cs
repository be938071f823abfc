using System;
using System.Drawing;

namespace com.tormera.modules.nlayout.graph.edge
{
	/// <summary>
	/// Base interface for the segments (lines and boxes) of an edge body.
	/// </summary>
	public interface EdgeSegment 
	{
		/// <summary>
		/// explicit type is required for the algorithmization of
		/// proper functional dispatch
		/// </summary>
		sbyte Type
		{
			get;
		}

		bool Valid
		{
			get;
		}

		EdgeSegment Copy
		{
			get;
		}
        
		/// <summary>
		/// Template bodies are read and rebuilt through SimpleEdgeBody.getTemplateTo and
		/// completeBody.
		/// </summary>
		EdgeSegment Template
		{
			get;
		}

		Rectangle getBoundsTo(Rectangle storage);

		bool scan(EdgeSegment segment);
        
		/// <summary>
		/// The Point argument is a shift vector, not a target position.
		/// </summary>
		void applyParallelTranslation(Point moveVector);

		bool intersectsWithRectangle(Rectangle rect);
	}
}
