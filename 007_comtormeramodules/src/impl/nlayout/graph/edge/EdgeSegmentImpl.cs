/*
 * Serves as the base for edge segments and stores a type code fixed at construction; Valid
 * defaults to true, and subclasses supply copying, bounds, painting, translation and rectangle
 * tests.
 */
using System;
using System.Drawing;

using com.tormera.modules.nlayout;
using com.tormera.modules.nlayout.graph.edge;

using com.tormera.modules.nlayout.geometry;
using com.tormera.modules.nlayout.identification;

namespace com.tormera.modules.impl.nlayout.graph.edge
	{
	public abstract class EdgeSegmentImpl : EdgeSegment
		{
		// Line is segment with start and end of segment.
		public const sbyte LINE = 5;
		public const sbyte STABLE_BOX = 3;
		public const sbyte ROTATED_BOX = 17;
		public const sbyte ARC = 42;
		public virtual sbyte Type
			{
			get
				{
				return myType;
				}
			}
		public virtual bool Valid
			{
			get
				{
				return true;
				}
			}
		protected internal sbyte myType = LINE;
		
		public abstract EdgeSegment Template{get;}
		public abstract EdgeSegment Copy{get;}
		
		public EdgeSegmentImpl(sbyte type)
			{
			myType = type;
			}
		protected internal virtual bool typeIsValid(sbyte type)
			{
			// Accepts only the four type constants declared here; any other code yields false.
			if (type == LINE || type == STABLE_BOX 
				|| type == ROTATED_BOX || type == ARC)
				{
				return true;
				}
			return false;
			}
		
		public abstract void paint(GraphicsUtil.Graphics g);
		
		public abstract void paint(
            GraphicsUtil.Graphics g, 
            double xPropertion, 
            double yPropertion, 
            bool withText, 
            Point offset);

        /// <returns> a rectangle containing the segment
        /// </returns>
        public abstract Rectangle getBoundsTo(Rectangle storage);
        
		/// <summary>
		/// Accepts a segment as a template only when it is non-null and has the same type code;
		/// subclasses build their own copying on top of this check.
		/// </summary>
		public virtual bool scan(EdgeSegment segment)
			{
			if (segment == null || segment.Type != myType)
				{
				return false;
				}
			return true;
			}
		public abstract void applyParallelTranslation(Point moveVector);
		public abstract bool intersectsWithRectangle(Rectangle param);
		}
	}
