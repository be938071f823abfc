/*
 * Wraps a long as a graph element id with value equality, ordering, and neighbours one above and
 * one below. Incremented and Decremented return new objects, so an instance's value is set only by
 * its constructor.
 */
using System;
using GraphElementId = com.tormera.modules.nlayout.identification.GraphElementId;

namespace com.tormera.modules.impl.nlayout.identification
{
	
	public class LongId:GraphElementId, IComparable
	{
		public virtual GraphElementId Incremented
		{
			get
			{
				return new LongId(myId + 1);
			}
			
		}
		public virtual GraphElementId Decremented
		{
			get
			{
				return new LongId(myId - 1);
			}
			
		}
		private long myId;
		
		
		public LongId(long value)
		{
			myId = value;
		}
		
		
		public virtual GraphElementId copy()
		{
			return new LongId(myId);
		}
		
		/// <summary>
		/// Orders by the numeric value; this id sorts before any argument that is not a LongId,
		/// including null.
		/// </summary>
		public virtual int CompareTo(System.Object objectus)
		{
			if (objectus is LongId)
			{
				long other = ((LongId) objectus).myId;
				if (myId > other)
				{
					return 1;
				}
				else if (myId == other)
				{
					return 0;
				}
				else
				{
					return - 1;
				}
			}
			else
			{
				return - 1;
			}
		}
		
		override public System.String ToString()
		{
			return System.Convert.ToString(myId);
		}
		
		override public int GetHashCode()
		{
			// The hash is the low 32 bits of the value, so 0 and 2^32 share hash 0; equal ids
			// still hash alike.
			return (int) myId;
		}
		
		override public bool Equals(System.Object objectus)
		{
			if (!(objectus is LongId))
			{
				return false;
			}
			return myId == ((LongId) objectus).myId;
		}
	}
}
