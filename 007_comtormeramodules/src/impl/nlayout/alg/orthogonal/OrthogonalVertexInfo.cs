using System;
namespace com.tormera.modules.impl.nlayout.alg.orthogonal
{
	
	using com.tormera.modules.nlayout.graph;
	using Pair = Lattice.Pair;
    /// <summary>
	/// Class for the vertex info.
	/// </summary>
	public class OrthogonalVertexInfo:Pair
	{
		public const sbyte LEFT_SIDE = com.tormera.modules.nlayout.geometry.BoxInfo.LEFT_SIDE;
		public const sbyte TOP_SIDE = com.tormera.modules.nlayout.geometry.BoxInfo.TOP_SIDE;
		public const sbyte RIGHT_SIDE = com.tormera.modules.nlayout.geometry.BoxInfo.RIGHT_SIDE;
		public const sbyte BOTTOM_SIDE = com.tormera.modules.nlayout.geometry.BoxInfo.BOTTOM_SIDE;
		public const sbyte NOT_FOUND = com.tormera.modules.nlayout.geometry.BoxInfo.COMMON_WRONG;
		/// <summary>
		/// Sides an edge leaves towards a neighbour: out is up or left, in is down or right.
		/// </summary>
		public const sbyte _HORIZONTAL_OUT = LEFT_SIDE;
		public const sbyte _HORIZONTAL_IN = RIGHT_SIDE;
		public const sbyte _VERTICAL_OUT = TOP_SIDE;
		public const sbyte _VERTICAL_IN = BOTTOM_SIDE;
		public const sbyte _NOT_A_SIDE = NOT_FOUND;
		/// <summary>
		/// Number of added colomns for this pair.
		/// </summary>
		/// <value> Number of added colomns for this pair.</value>
		/// <returns> Number of added colomns for this pair. </returns>
		virtual public int AddedColomns
		{
			get
			{
                // Extra colomns needed beyond the first: the larger of the top and bottom counts
                // less one, never below zero. E.g. 3 top and 1 bottom give 2; no edges gives 0.
                return Math.Max(Math.Max(myTopOuts.Count, myBottomOuts.Count), 1) - 1;
			}
			
		}
		/// <summary>
		/// Number of added rows for this pair.
		/// </summary>
		/// <returns> Number of added rows for this pair. </returns>
		virtual public int AddedRows
		{
			get
			{
                // Same rule for rows from the left and right sides: 0 or 1 edges per side gives 0,
                // 4 on the left gives 3.
                return Math.Max(Math.Max(myLeftIns.Count, myRightIns.Count), 1) - 1;
            }
			
		}
		/// <summary>
		/// Vertical incidence size of this vertex.
		/// </summary>
		/// <value> Vertical incidence size of this vertex.</value>
		/// <returns> Vertical incidence size of this vertex. </returns>
		virtual public int VerticalIncidenceSize
		{
			get
			{
				return myLeftIns.Count + myRightIns.Count;
			}
			
		}
		/// <summary>
		/// Horizontal incidence size of this vertex.
		/// </summary>
		/// <value> Horizontal incidence size of this vertex.</value>
		/// <returns> Horizontal incidence size of this vertex. </returns>
		virtual public int HorizontalIncidenceSize
		{
			get
			{
				return myTopOuts.Count + myBottomOuts.Count;
			}
			
		}
		/// <summary>
		/// True if this vertex is a leaf vertex.
		/// </summary>
		/// <value> True if this vertex is a leaf vertex.</value>
		/// <returns> True if this vertex is a leaf vertex. </returns>
		virtual public bool Leaf
		{
			get
			{
				// A vertex counts as a leaf only when exactly one edge is attached over all four
				// sides; a vertex with none is not a leaf.
				return myLeftIns.Count + myRightIns.Count + myTopOuts.Count + myBottomOuts.Count == 1;
			}
			
		}
		
		virtual public bool Dummy
		{
			get
			{
				return myDummy;
			}
			
			set
			{
				myDummy = value;
			}
			
		}
		
		/// <summary>
		/// The four side lists start as null and are set only through setIncidences; the counting
		/// members above throw until all four are set.
		/// </summary>
		private System.Collections.ArrayList myLeftIns;
		private System.Collections.ArrayList myRightIns;
		private System.Collections.ArrayList myTopOuts;
		private System.Collections.ArrayList myBottomOuts;
		private bool myDummy;
		
        /// <summary>
        /// Default constructor.
        /// </summary>
        public OrthogonalVertexInfo():this(false)
		{
		}
		
		/// <summary>
		/// Constructor for dummy vertex info.
		/// </summary>
		/// <param name="dummy"> Whether the vertex is dummy.
		/// </param>
		public OrthogonalVertexInfo(bool dummy):base(null,null)
		{
			myDummy = dummy;
		}
        /// <summary>
        /// Gets the incident side for the given edge.
        /// </summary>
        /// <param name="edge"> The edge to look for.
        /// </param>
        public virtual sbyte getIncidentSide(Edge edge)
        {
            // Sides are searched left, right, top, bottom, so an edge stored on two sides is
            // reported for the first one found.
            if (myLeftIns.Contains(edge))
            {
                return LEFT_SIDE;
            }
            else if (myRightIns.Contains(edge))
            {
                return RIGHT_SIDE;
            }
            else if (myTopOuts.Contains(edge))
            {
                return TOP_SIDE;
            }
            else if (myBottomOuts.Contains(edge))
            {
                return BOTTOM_SIDE;
            }
            return NOT_FOUND;
        }
		/// <summary>
		/// Gets the incidences of the specified side.
		/// </summary>
		/// <param name="side"> The specified side.
		/// </param>
		/// <returns> array list of incidences 
		/// </returns>
        public virtual System.Collections.ArrayList getIncidences(sbyte side)
        {
            switch (side)
            {

                case LEFT_SIDE:
                    return myLeftIns;
                case TOP_SIDE:
                    return myTopOuts;
                case RIGHT_SIDE:
                    return myRightIns;
                case BOTTOM_SIDE:
                    return myBottomOuts;
                // Any side value other than the four constants yields null; getIncidencesSize
                // turns that into 0.
                default:
                    return null;
            }
        }
		/// <summary>
		/// Gets the size of incidences.
		/// </summary>
		/// <param name="side"> The specified side.
		/// </param>
		/// <returns> size of incidences 
		/// </returns>
		public virtual int getIncidencesSize(sbyte side)
		{
            System.Collections.ArrayList incidences = getIncidences(side);
            if (incidences != null)
            {
                return incidences.Count;
            }
            else
            {
                return 0;
            }
		}
		/// <summary>
		/// Checks if the vertex is simple in the given orientation.
		/// </summary>
		/// <param name="role"> a vertices' role to determine simplicity
		/// </param>
		/// <returns> true if the vertex is simple
		/// </returns>
        public virtual bool isSimple(bool role)
        {
            if (role)
            {
                // Simple means at most one edge on each side of the axis selected by role: left
                // and right when true, top and bottom when false.
                return (myLeftIns.Count <= 1) && !(myRightIns.Count > 1);
            }
            else
            {
                return (myTopOuts.Count <= 1) && !(myBottomOuts.Count > 1);
            }
        }
        /// <summary>
        /// Sets the incidences for the specified side.
        /// </summary>
        public virtual void setIncidences(System.Collections.ArrayList incidences, sbyte side)
        {
            switch (side)
            {
                case TOP_SIDE:
                    myTopOuts = incidences;
                    break;
                case RIGHT_SIDE:
                    myRightIns = incidences;
                    break;
                case BOTTOM_SIDE:
                    myBottomOuts = incidences;
                    break;
                // Any side other than top, right or bottom, including an unknown value, replaces
                // the left list.
                default:
                    myLeftIns = incidences;
                    break;
            }
        }
        
		/// <summary>
		///  Increases the sizes of the last element in the row and colomn sequences.
		/// </summary>
		/// <param name="addToWidth">  The width to add.
		/// </param>
		/// <param name="addToHeight"> The height to add.
		/// </param>
		virtual public void  increaseLastElementSizes(int addToWidth, int addToHeight)
		{
			// The width is added to the row size and the height to the colomn size.
			myRow.Size = myRow.Size + addToWidth;
			myColomn.Size = myColomn.Size + addToHeight;
		}
		
		/// <summary>
		/// Returns the string representation of this pair.
		/// </summary>
		/// <returns> The string representation.
		/// </returns>
		public override System.String ToString()
		{
			System.Text.StringBuilder buf = new System.Text.StringBuilder(base.ToString());
			return buf.ToString();
		}
		/// <summary>
		/// Returns number of added elements.
		/// </summary>
		/// <param name="role"> true if row otherwise colomn.
		/// </param>
		/// <returns> number of added elements. 
		/// </returns>
		public virtual int getAddedElements(bool role)
		{
			// true selects rows and false selects colomns, matching AddedRows and AddedColomns.
			if (role)
			{
				return AddedRows;
			}
			else
			{
				return AddedColomns;
			}
		}
		
    }
}
