/*
 * Hands out LongIds from two cursors: white ids counting up from one start value and gray ids
 * counting down from another, with Int64.MinValue kept as a shared bad id. Reading WhiteId or
 * GrayId returns a copy of the current free id and then moves that cursor one step, so every read
 * uses up an id. The GrayId setter moves the gray cursor directly. isIdWhite and isIdGray classify
 * an id only by comparing it with the start values.
 */
using System;
using GraphElementId = com.tormera.modules.nlayout.identification.GraphElementId;
using IdGenerator = com.tormera.modules.nlayout.identification.IdGenerator;

namespace com.tormera.modules.impl.nlayout.identification
{
	
	public class LongIdGenerator:IdGenerator
	{
		public virtual GraphElementId StartWhiteId
		{
			get
			{
				return myStartWhiteId;
			}
			
		}
		public virtual GraphElementId StartGrayId
		{
			get
			{
				return myStartGrayId;
			}
			
		}
		public virtual GraphElementId BadId
		{
			get
			{
				return BAD_ID;
			}
			
		}
		public virtual GraphElementId WhiteId
		{
			get
			{
				// The copy is taken before shifting; with the defaults the first read returns 0
				// and leaves the cursor at 1.
				GraphElementId id = myCurrentlyFreeWhiteId.copy();
				shiftWhite();
				return id;
			}
			
		}
		public virtual GraphElementId GrayId
		{
			get
			{
				// With the defaults the first read returns -1 and leaves the cursor at -2.
				GraphElementId id = myCurrentlyFreeGrayId.copy();
				shiftGray();
				return id;
			}
			
			set
			{
				// Values that are not LongIds, including null, are ignored.
				if (value is LongId)
				{
					myCurrentlyFreeGrayId = (LongId) value;
				}
			}
			
		}
		
		public static readonly GraphElementId BAD_ID = new LongId(System.Int64.MinValue);
		protected internal LongId myStartWhiteId;
		protected internal LongId myStartGrayId;
		
		protected internal LongId myCurrentlyFreeWhiteId;
		protected internal LongId myCurrentlyFreeGrayId;
		
		/// <summary>
		/// By default white runs from 0 upward and gray from -1 downward, so non-negative ids are
		/// white and negative ones gray.
		/// </summary>
		public LongIdGenerator():this(new LongId(0), new LongId(- 1))
		{
		}
		
		public LongIdGenerator(GraphElementId startWhiteId, GraphElementId startGrayId)
		{
			// Start ids are copied and cast to LongId, so any other GraphElementId type throws
			// InvalidCastException here.
			myStartWhiteId = (LongId) startWhiteId.copy();
			myStartGrayId = (LongId) startGrayId.copy();
			
			myCurrentlyFreeWhiteId = (LongId) myStartWhiteId.copy();
			myCurrentlyFreeGrayId = (LongId) myStartGrayId.copy();
		}
		
		
		protected internal virtual void  shiftWhite()
		{
			myCurrentlyFreeWhiteId = (LongId) myCurrentlyFreeWhiteId.Incremented;
		}
		
		protected internal virtual void  shiftGray()
		{
			myCurrentlyFreeGrayId = (LongId) myCurrentlyFreeGrayId.Decremented;
		}
		
		public virtual bool isIdWhite(GraphElementId id)
		{
			// White means not below the white start: with the defaults 0 and 5 are white, -1 is
			// not, and null never is.
			return (id != null) && (!(id.CompareTo(myStartWhiteId) < 0));
		}
		
		public virtual bool isIdGray(GraphElementId id)
		{
			// Gray means not above the gray start, so BAD_ID counts as gray under the defaults.
			return (id != null) && (!(id.CompareTo(myStartGrayId) > 0));
		}
		
		public override System.String ToString()
		{
			return "LongIdGenerator: \n\t  startWhite = " + myStartWhiteId + ", startGray = " + myStartGrayId + "\n\tcurFreeWhite = " + myCurrentlyFreeWhiteId + ", curFreeGray = " + myCurrentlyFreeGrayId + "\n";
		}
	}
}
