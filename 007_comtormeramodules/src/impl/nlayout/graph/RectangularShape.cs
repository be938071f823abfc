using System;
using System.Drawing; //Rectangle class.
using System.Collections;

namespace com.tormera.modules.impl.nlayout.graph
{

    /// <summary>
    /// Shape backed by a single axis-aligned Rectangle; the path, transform and intersection
    /// members are stubs.
    /// </summary>
    public class RectangularShape : com.tormera.modules.nlayout.graph.Shape, System.ICloneable
    {
        private System.Drawing.Rectangle myRectangle;

        public RectangularShape(int x, int y, int w, int h) : base()
        {
            myRectangle = new System.Drawing.Rectangle(x, y, w, h);
        }


        /// <summary>
        /// Sets the location and size of the outer bounds of the 
        /// specified Shape to the specified rectangular values. 
        /// </summary>
        /// <param name="x">The X coordinate of the upper left corner 
        /// of the specified rectangular shape. 
        /// </param>
        /// <param name="y">The Y coordinate of the upper left corner 
        /// of the specified rectangular shape. 
        /// </param>
        /// <param name="w">The width of the specified rectangular shape. 
        /// </param>
        /// <param name="h">The height of the specified rectangular shape. 
        /// </param>
        public virtual void setBounds(int x, int y, int w, int h)
        {
            myRectangle = new Rectangle(x, y, w, h);
        }

        /// <summary>
        /// Returns the Rectangle that encloses the Shape. 
        /// </summary>
        /// <returns> The bounding box of the Shape.
        /// </returns>
        public virtual Rectangle getBounds()
        {
            return myRectangle;
        }

        /// <summary>
        /// Determines whether or not the specified  
        /// coordinates are contained in the Shape. 
        /// </summary>
        /// <param name="x">The specified X coordinate. 
        /// </param>
        /// <param name="y">The specified Y coordinate. 
        /// </param>
        /// <returns> true if this Shape contains the specified  
        /// coordinates; false otherwise. 
        /// </returns>
        public virtual bool contains(int x, int y)
        {
            // Uses Rectangle.Contains, so the right and bottom edges are outside.
            return myRectangle.Contains(x, y);
        }

        public virtual bool contains(int x, int y, int w, int h)
        {
            return myRectangle.Contains(new Rectangle(x, y, w, h));
        }

        public virtual bool intersects(int x, int y, int w, int h)
        {
            return myRectangle.IntersectsWith(new Rectangle(x, y, w, h));
        }

        public virtual com.tormera.modules.nlayout.graph.PathIterator getPathIterator(com.tormera.modules.nlayout.graph.AffineTransform at)
        {
            return null;
        }

        public virtual void transform(com.tormera.modules.nlayout.graph.AffineTransform at)
        {
        }

        /// <summary>
        /// Returns a new RectangularShape that is a copy of 
        /// this RectangularShape.
        /// </summary>
        /// <returns> a new RectangularShape that contains the same 
        /// coordinates as this RectangularShape.
        /// </returns>
        public virtual System.Object Clone()
        {
            // Rectangle is a value type, so the clone shares no state with this shape.
            return new RectangularShape(myRectangle.X, myRectangle.Y, myRectangle.Width, myRectangle.Height);
        }

        public virtual void paint(System.Object drawingContext)
        {
            ((GraphicsUtil.Graphics)drawingContext).drawRect(myRectangle.X, myRectangle.Y, myRectangle.Width, myRectangle.Height);
        }

        public virtual System.Collections.ICollection getIntersectionPoints(com.tormera.modules.nlayout.graph.Shape s)
        {
            return null;
        }
    }
}
