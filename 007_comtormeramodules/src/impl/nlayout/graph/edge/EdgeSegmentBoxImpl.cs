/*
 * Serves as the base for box-shaped edge segments: it stores width and height and gives each box
 * its own in and out attach permission objects at construction, leaving X and Y to subclasses.
 */
using System.Drawing;

using com.tormera.modules.nlayout.graph.edge;
using com.tormera.modules.nlayout.util;

namespace com.tormera.modules.impl.nlayout.graph.edge
	{
	public abstract class EdgeSegmentBoxImpl : EdgeSegmentImpl, EdgeSegmentBox
		{
		protected internal int myWidth = 0;
		protected internal int myHeight = 0;
		
		public abstract int X{get;}
		public abstract int Y{get;}
		
		public virtual int Width
			{
			get
				{
				return myWidth;
				}
			set
				{
				myWidth = value;
				}
			}
		public virtual int Height
			{
			get
				{
				return myHeight;
				}
			set
				{
				myHeight = value;
				}
			}
		
		// the Attach permission specifies the possibility to connect  edge segment
		// to the other element or extend the segment thought segment box.
		protected internal BoxAttachPermission myInAttachPermission;
		protected internal BoxAttachPermission myOutAttachPermission;

        public virtual BoxAttachPermission InAttachPermission
            {
            get
                {
                return myInAttachPermission;
                }
            set
                {
                myInAttachPermission = value;
                }
            }

        public virtual BoxAttachPermission OutAttachPermission
            {
            get
                {
                return myOutAttachPermission;
                }
            set
                {
                myOutAttachPermission = value;
                }
            }

        /// <summary>
        /// Each instance gets fresh permission objects, so changes made through one box's
        /// permissions do not reach another box.
        /// </summary>
        public EdgeSegmentBoxImpl(sbyte type) : base(type)
			{
			myInAttachPermission = new BoxAttachPermissionImpl();
			myOutAttachPermission = new BoxAttachPermissionImpl();
			}

		public virtual void  setSize(int width, int height)
			{
			myWidth = width;
			myHeight = height;
			}

        /// <param name="size">not null size of box
        /// </param>
        public virtual void setSize(Size size)
			{
			// Size.IsEmpty holds only when both width and height are zero, so Size(0, 0) keeps the
			// old size while Size(0, 5) is applied.
			if (!size.IsEmpty)
				{
				myWidth = size.Width;
				myHeight = size.Height;
				}
			}
		}
	}
