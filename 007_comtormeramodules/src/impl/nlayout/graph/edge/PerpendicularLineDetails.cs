using System;
using System.Drawing;
using com.tormera.modules.nlayout.geometry;

namespace com.tormera.modules.impl.nlayout.graph.edge
{
	/// <summary>
	/// Title: PerpendicularLineDetails.
	/// </summary>
	public class PerpendicularLineDetails : LineDetails
	{

        // ========================================================================================================
        #region SideAttaching

        /// <summary>
        /// determines if there's any need in strict side attaching for shapes
        /// </summary>
        public static bool DifferentAttachSide(Rectangle startBox, Rectangle endBox)
        {
            // True when exactly one box clears the other horizontally by more than 15 units, so
            // the two ends attach on opposite vertical sides.
            bool startRight, endRight;
            DetermineAttachSide(startBox, endBox, out startRight, out endRight);
            return startRight != endRight;
        }

        /// <summary>
        /// determines strict attach sides for shapes
        /// </summary>
        public static void DetermineAttachSide(Rectangle startBox, Rectangle endBox, out bool startRight,
            out bool endRight)
        {
            // Example: start (0,0,100,40) and end (200,0,50,40). 200 - 100 = 100 > 15 gives
            // startRight, while 0 - 250 is negative, so endRight stays false. A box with an empty
            // Size keeps its flag false.
            startRight = false;
            endRight = false;
            if (!startBox.Size.IsEmpty)
            {
                startRight = (endBox.Left - startBox.Right) > 15;
            }
            if (!endBox.Size.IsEmpty)
            {
                endRight = (startBox.Left - endBox.Right) > 15;
            }

            // Reached when neither box clears the other. Both ends take the side whose edges lie
            // closer together. Start Right 100, Left 0 and end Right 110, Left 50 give 10 < 50, so
            // both attach right. A tie picks left.
            if (startRight == endRight)
            {
                // Situations when shapes are one under another or one over another 
                // (only a few pixels interval relative to
                // x - that means, for example, startBox.Right = endBox.Left + 10)

                startRight = System.Math.Abs(startBox.Right - endBox.Right) < System.Math.Abs(startBox.Left - endBox.Left);
                endRight = startRight;
            }
        }

        /// <summary>
        /// The guide line is ignored here. Sides depend only on box positions: right maps to
        /// FAR_SIDE_VERTICAL and left to CLOSE_SIDE_VERTICAL.
        /// </summary>
        protected override void init()
        {
            bool startRight, endRight;
            DetermineAttachSide(myStartBox, myEndBox, out startRight, out endRight);
            myStartAttachSide = startRight ? AttachSideCodes.FAR_SIDE_VERTICAL : AttachSideCodes.CLOSE_SIDE_VERTICAL;
            myEndAttachSide = endRight ? AttachSideCodes.FAR_SIDE_VERTICAL : AttachSideCodes.CLOSE_SIDE_VERTICAL;
        }
        #endregion SideAttaching
    }
}
