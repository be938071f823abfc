/*
 * Holds one vertex's layered-layout state: layer number, position within the layer, weight, a
 * dummy flag and the id of the subset it belongs to. Position is kept as a guide point together
 * with four distances from that point to the box's left, top, right and bottom sides. RealX and
 * RealY give the top-left corner, and Width and Height are the sums of opposite distances. The
 * constructor places the guide point inside the box according to
 * SugiyamaAlgorithm.ourVertexAlignment. When ourHierarchyDirection is false, the LDistance,
 * TDistance, RDistance and BDistance views swap the horizontal and vertical sides.
 */
using com.tormera.modules.nlayout.identification;
using System.Drawing;
using System;
using System.Text;
using BoxInfo = com.tormera.modules.nlayout.geometry.BoxInfo;

namespace com.tormera.modules.impl.nlayout.alg.old.structure
{
    
    /// <summary> SVertexInfo contains Sugiyama's layout's parameters of a graph vertex (node).</summary>
    public class SVertexInfo
    {
        public const int BAD_LAYER_NO = - 1; // no layer no (bad layer no)
        public static readonly int BAD_COORDINATE = System.Int32.MinValue; // no value (bad coordinate)
        public const int UNDEFINED_POSITION = - 1; // undefined position (value not set)
        public const double DEFAULT_WIGHT = 0; // default weight
        public const double DEFAULT_FORCE_VALUE = 0; // default borders' forces values
        public const int DEFAULT_DISTANCE = 0; // default distance between borders and vertex's border
        
        public virtual int LayerNo
        {
            get
            {
                return myLayerNo;
            }
            
            set
            {
                myLayerNo = value;
            }
            
        }
        public virtual int RelativePosition
        {
            get
            {
                return myRelativePosition;
            }
            
            set
            {
                myRelativePosition = value;
            }
            
        }
        public virtual double Weight
        {
            get
            {
                return myWeight;
            }
            
            set
            {
                myWeight = value;
            }
            
        }
        public virtual GraphElementId CCId
        {
            get
            {
                return myCCId;
            }
            
            set
            {
                myCCId = value;
            }
            
        }
        /// <summary>
        /// Reads and writes the guide point through CoordinateManager rather than directly, while
        /// RealX and RealY below use the stored guide fields as they are.
        /// </summary>
        public virtual int X
        {
            get
            {
                return CoordinateManager.getX(myGuideX, myGuideY);
            }
            
            set
            {
                Point aPoint = new Point(myGuideX, myGuideY);
                CoordinateManager.setX(ref aPoint, value);
                myGuideX = aPoint.X;
                myGuideY = aPoint.Y;
            }
            
        }
        public virtual int Y
        {
            get
            {
                return CoordinateManager.getY(myGuideX, myGuideY);
            }
            
            set
            {
                Point aPoint = new Point(myGuideX, myGuideY);
                CoordinateManager.setY(ref aPoint, value);
                myGuideX = aPoint.X;
                myGuideY = aPoint.Y;
            }
            
        }
        /// <summary>
        /// The guide point minus the left distance. For example, a guide X of 20 and an LDistance
        /// of 20 give a RealX of 0.
        /// </summary>
        public virtual int RealX
        {
            get
            {
                return myGuideX - myLDistance;
            }
            
        }
        public virtual int RealY
        {
            get
            {
                return myGuideY - myTDistance;
            }
            
        }
        public virtual Point RealPosition
        {
            get
            {
                return new Point(RealX, RealY);
            }
            
        }
        /// <summary>
        /// Width and Height use the stored distances, so unlike LDistance and the related
        /// properties they are not swapped by ourHierarchyDirection.
        /// </summary>
        public virtual int Width
        {
            get
            {
                return myLDistance + myRDistance;
            }
            
        }
        public virtual int Height
        {
            get
            {
                return myTDistance + myBDistance;
            }
            
        }
        /// <summary>
        /// The larger of the two horizontal half-widths, so a centred 41-wide box (L=20, R=21)
        /// gives 21.
        /// </summary>
        public virtual int XDistance
        {
            get
            {
                return System.Math.Max(myLDistance, myRDistance);
            }
            
        }
        /// <summary>
        /// When ourHierarchyDirection is false, the four side properties read the transposed
        /// fields: left with top, and right with bottom.
        /// </summary>
        public virtual int LDistance
        {
            get
            {
                return (SugiyamaAlgorithm.ourHierarchyDirection)?myLDistance:myTDistance;
            }
            
        }
        public virtual int TDistance
        {
            get
            {
                return (SugiyamaAlgorithm.ourHierarchyDirection)?myTDistance:myLDistance;
            }
            
        }
        public virtual int RDistance
        {
            get
            {
                return (SugiyamaAlgorithm.ourHierarchyDirection)?myRDistance:myBDistance;
            }
            
        }
        public virtual int BDistance
        {
            get
            {
                return (SugiyamaAlgorithm.ourHierarchyDirection)?myBDistance:myRDistance;
            }
            
        }
        /// <summary>
        /// Set only by the constructor and read-only afterwards.
        /// </summary>
        public virtual bool Dummy
        {
            get
            {
                return myIsDummy;
            }
            
        }
        /// <summary>
        /// Its top-left corner is the real position, and its size comes from the stored distances.
        /// </summary>
        public virtual Rectangle Bounds
        {
            get
            {
                Point position = RealPosition;
                return new Rectangle(position.X, position.Y, Width, Height);
            }
            
        }
        /// <summary>
        /// The right and bottom edges of the box, as real coordinates.
        /// </summary>
        public virtual int PaintableXBound
        {
            get
            {
                return RealX + Width;
            }
            
        }
        public virtual int PaintableYBound
        {
            get
            {
                return RealY + Height;
            }
            
        }
        private int myGuideX, myGuideY;
        private int myLDistance, myTDistance, myRDistance, myBDistance;
        /// <summary>
        /// The layer and relative position start as "not set" markers until callers assign them.
        /// CCId stays null until SGraphSubset.addVertex stamps it, and weight starts at 0.
        /// </summary>
        private int myLayerNo = BAD_LAYER_NO;
        private int myRelativePosition = UNDEFINED_POSITION;
        private bool myIsDummy;
        private GraphElementId myCCId;
        private double myWeight;

        public SVertexInfo(int boxWidth, int boxHeight):this(false, boxWidth, boxHeight)
        {
        }

        /// <summary>
        /// An ourVertexAlignment of 1 puts the guide point at the box's top-left (fractions 0). An
        /// alignment of 4 puts it at the bottom-right (fractions 1), and any other value centres it
        /// (fractions 0.5).
        /// </summary>
        public SVertexInfo(bool isDummy, int boxWidth, int boxHeight)
        {
            myIsDummy = isDummy;
            double guideWidthFractor = 0.0;
            double guideHeightFractor = 0.5;
            double leftBorderFractor = 1.0;
            if (SugiyamaAlgorithm.ourVertexAlignment == 1)
                initDistances(boxWidth, boxHeight, guideWidthFractor, guideWidthFractor);
            else
            {
                if (SugiyamaAlgorithm.ourVertexAlignment == 4)
                    initDistances(boxWidth, boxHeight, leftBorderFractor, leftBorderFractor);
                else
                    initDistances(boxWidth, boxHeight, guideHeightFractor, guideHeightFractor);
            }
        }
        
        /// <summary>
        /// The left and top distances are truncated, and the right and bottom sides take the
        /// remainder, so each pair sums exactly to the box size. For example, a centred 41x20 box
        /// gives L=20, R=21, T=10 and B=10 with the guide point at (20, 10). The same box aligned
        /// to the bottom-right gives L=41, R=0, T=20 and B=0.
        /// </summary>
        private void  initDistances(int boxWidth, int boxHeight, double leftFractor, double topFractor)
        {
            myLDistance = (System.Int32) (boxWidth * leftFractor);
            myRDistance = boxWidth - myLDistance;
            myTDistance = (System.Int32) (boxHeight * topFractor);
            myBDistance = boxHeight - myTDistance;
            myGuideX = myLDistance;
            myGuideY = myTDistance;
        }
        
        /// <summary>
        /// Side codes: TOP_SIDE, RIGHT_SIDE and BOTTOM_SIDE, and any other value means left. A
        /// negative amount shrinks the side, but never below 0.
        /// </summary>
        public virtual void  increaseDistance(sbyte side, int additional)
        {
            // The guide point stays where it is, so growing the left or top side moves RealX or
            // RealY back and enlarges Width or Height. Growing the right or bottom side only
            // enlarges the box. Clamping means L=20 with an additional -30 becomes 0.
            switch (side)
            {
                
                case BoxInfo.TOP_SIDE: 
                    myTDistance = System.Math.Max(0, myTDistance + additional);
                    return ;
                
                case BoxInfo.RIGHT_SIDE: 
                    myRDistance = System.Math.Max(0, myRDistance + additional);
                    return ;
                
                case BoxInfo.BOTTOM_SIDE: 
                    myBDistance = System.Math.Max(0, myBDistance + additional);
                    return ;
                
                default: 
                    myLDistance = System.Math.Max(0, myLDistance + additional);
                    return ;
                }
        }
        
        /// <summary>
        /// Only the guide point moves, through CoordinateManager.move, and the distances stay
        /// unchanged, so the box keeps its size. SGraphSubset.move then copies RealX and RealY to
        /// the vertex descriptor.
        /// </summary>
        public virtual void  move(Point moveVector)
        {
            Point aPoint = new Point(myGuideX, myGuideY);
            CoordinateManager.move(ref aPoint, moveVector);
            myGuideX = aPoint.X;
            myGuideY = aPoint.Y;
        }
        
        /// <summary>
        /// Grows only the right and bottom sides, so the box reaches the far edges of correction.
        /// Both sides are measured through CoordinateManager's getX and getY. For example, if getX
        /// gives 0 for the vertex and 10 for the correction, with Width 40 and a correction width
        /// of 50, the right side grows by 60 - 40 = 20.
        /// </summary>
        public virtual void  mergeBounds(Point realVertexPosition, Rectangle correction)
        {
            Point correctionPoint = correction.Location;
            // Each side's increase is clamped at 0, so a correction that lies inside the box never
            // shrinks it. A correction that extends left of or above the box does not grow those
            // sides.
            increaseDistance(BoxInfo.RIGHT_SIDE, System.Math.Max(0, (CoordinateManager.getX(correctionPoint) + correction.Width) - (CoordinateManager.getX(realVertexPosition) + Width)));
            increaseDistance(BoxInfo.BOTTOM_SIDE, System.Math.Max(0, (CoordinateManager.getY(correctionPoint) + correction.Height) - (CoordinateManager.getY(realVertexPosition) + Height)));
        }
        
        /// <summary>
        /// The distances are printed as stored, in left, top, right, bottom order, without the
        /// ourHierarchyDirection swap.
        /// </summary>
        public override System.String ToString()
        {
            System.Text.StringBuilder returnedValue = new System.Text.StringBuilder("SVertexInfo:[dummy=");
            returnedValue.Append(myIsDummy);
            returnedValue.Append(";layerNo=");
            returnedValue.Append(myLayerNo);
            returnedValue.Append(";weight=");
            returnedValue.Append(myWeight);
            returnedValue.Append(";relPos=");
            returnedValue.Append(myRelativePosition);
            returnedValue.Append(";guidePos=(");
            returnedValue.Append(myGuideX);
            returnedValue.Append(",");
            returnedValue.Append(myGuideY);
            returnedValue.Append(")");
            returnedValue.Append(";dist(l,t,r,b)=(");
            returnedValue.Append(myLDistance);
            returnedValue.Append(", ");
            returnedValue.Append(myTDistance);
            returnedValue.Append(", ");
            returnedValue.Append(myRDistance);
            returnedValue.Append(", ");
            returnedValue.Append(myBDistance);
            returnedValue.Append(")");
            returnedValue.Append("; belongs to ");
            returnedValue.Append(myCCId);
            returnedValue.Append(" cc.");
            returnedValue.Append("]\n");
            return returnedValue.ToString();
        }
    }
}
