using System;
using System.Text;

namespace com.elrevia.sapient.util
{
	/// <summary>
	/// Growable bit set stored in 64-bit units; unitsInUse always excludes trailing zero units.
	/// </summary>
	public class BitSet : System.ICloneable
	{
		// All accessing methods use unit/bit semantics for bitIndex;
		private static int ADDRESS_BITS_PER_UNIT = 6;
		private static int BITS_PER_UNIT = 1 << ADDRESS_BITS_PER_UNIT;
		private static int BIT_INDEX_MASK = BITS_PER_UNIT - 1;


		// This BitSet's storage (aka 'units').
		private long[] bits;		
		private int unitsInUse = 0;	// # data units in use in this BitSet.

		/// <summary>
		/// Returns the unit index corresponding to a bit index.
		/// </summary>
        private static int unitIndex(int bitIndex) { return bitIndex >> ADDRESS_BITS_PER_UNIT; }

		/// <summary>
		/// Returns a unit with the bit corresponding to (bitIndex mod BITS_PER_UNIT) set to one and all others to zero.
		/// </summary>
		private static long bit(int bitIndex)
		{
			return 1L << (bitIndex & BIT_INDEX_MASK);
		}

		/// <summary>
		/// Update unitsInUse parameter to reflect the true number of data units in use in this BitSet.
		/// </summary>
		private void recalculateUnitsInUse()
		{
			int i;
			// Scans down from the old size to the highest unit that is not zero; an all-zero set
			// gives 0.
			for (i = unitsInUse - 1; i >= 0; --i) if (bits[i] != 0) break;
			unitsInUse = i+1; // The new logical size.
		}

		//################################################################
		// Constructors and Size accessors:
		//################################################################

		///<summary>
		/// Initial capacity = size of a unit (64).
		///</summary>
		public BitSet() : this(BITS_PER_UNIT){}
	
		/// <summary>
		/// Creates a bit set whose initial size is large enough to explicitly represent bits with indices in the range 0 through nbits-1.
		/// </summary>
		public BitSet(int nbits)
		{
			if (nbits < 0) throw new System.Exception(nbits.ToString());
			// Zero bits still allocates one unit, because unitIndex(-1) is -1.
			bits = new long[unitIndex(nbits-1) + 1];
		}


		/// <summary>
		/// Ensures that the BitSet can hold at least <code>unitsRequired</code> units.
		/// </summary>
		private void ensureCapacity(int unitsRequired)
		{
			if (bits.Length < unitsRequired)
			{
				// Allocate larger of doubled size or required size
				int request = System.Math.Max(2 * bits.Length, unitsRequired);
				long[] newBits = new long[request];
				// Only units in use are copied, since units beyond them are zero by invariant.
				Array.Copy(bits, 0, newBits, 0, unitsInUse);
				bits = newBits;
			}
		}
	
		/// <summary>
		/// Returns the "logical size" of this BitSet: the index of the highest
		/// set bit in the BitSet plus one. Returns zero if the BitSet
		/// contains no set bits.
		/// </summary>
		public int Length()
		{
			if (unitsInUse == 0) return 0;
		
			// Counts the shifts of the top unit until it becomes zero; for example, a top unit of
			// 0b101 in unit 1 gives 64+3=67.
			int result = (unitsInUse - 1) * 64;
			ulong x = (ulong) bits[unitsInUse-1];
			do
			{
				x >>= 1;
				++result;
			}
			while (x != 0);
			return result;
		}

		//################################################################
		// Operations on individual bits:
		//################################################################
	
		/// <summary>
		/// Set the bit at the specified index.
		/// </summary>
		public void Set(int bitIndex)
		{
			if (bitIndex < 0)
				throw new System.IndexOutOfRangeException(bitIndex.ToString());

			int unitIndex = BitSet.unitIndex(bitIndex);
			int unitsRequired = unitIndex + 1;

			if (unitsInUse < unitsRequired)
			{
				ensureCapacity(unitsRequired);

				bits[unitIndex] |= bit(bitIndex);
				// The unit set here is the top one and is now not zero, so the invariant holds.
				unitsInUse = unitsRequired; // Invariant: Units at end of Vect are in use.
			}
			else
			{
				// Assumes units at end of vect are in use.
				bits[unitIndex] |= bit(bitIndex);
			}
		}
 
		/// <summary>
		/// Clears the bit at the specified index.
		/// </summary>
		public void Clear(int bitIndex)
		{
			if (bitIndex < 0)
				throw new System.IndexOutOfRangeException(bitIndex.ToString());

			int unitIndex = BitSet.unitIndex(bitIndex);
			if (unitIndex >= unitsInUse)
				return;

			bits[unitIndex] &= ~bit(bitIndex);

			// Recalc if we cleared a topmost bit.
			if (bits[unitsInUse-1] == 0)
				recalculateUnitsInUse();
		}

		/// <summary>
		/// Clears all bits of this set that are set in the given set.
		/// </summary>
		public void AndNot(BitSet set)
		{
			for (int i = System.Math.Min(unitsInUse, set.unitsInUse) - 1; i >= 0; --i)
				bits[i] &= ~set.bits[i];

			recalculateUnitsInUse();
		}

		/// <summary>
		/// Returns the bit at the specified index.
		/// </summary>
		public bool Get(int bitIndex)
		{
			if (bitIndex < 0)
				throw new System.IndexOutOfRangeException(bitIndex.ToString());

			bool result = false;
			int unitIndex = BitSet.unitIndex(bitIndex);
			if (unitIndex < unitsInUse)
				result = ((bits[unitIndex] & bit(bitIndex)) != 0);
			return result;
		}

		//#################################################################
		// Comparison operators for BitSets
		//#################################################################

		/// <summary>
		/// Performs a logical AND of this bit set with the given bit set.
		/// </summary>
		public void And(BitSet set)
		{
			if (this == set)
				return;

			// Record the current unitsInUse, and re-calculate the new units in use after the AND.
			int savedUnitsInUse = unitsInUse;
			// Units past the shorter set are cleared below, because AND with an absent unit is
			// zero.
			unitsInUse = System.Math.Min(unitsInUse, set.unitsInUse);

			int i;
			// Perform the AND on each logical unit.
			for (i = 0; i < unitsInUse; ++i)
				bits[i] &= set.bits[i];

			// For any remaining logical units which are out of range of the Set we are doing the AND with, set all bits in this units to 0.
			for (; i < savedUnitsInUse; ++i)
				bits[i] = 0;

			// Re-calculate unitsInUse
			if (unitsInUse > 0 && bits[unitsInUse-1] == 0)
				recalculateUnitsInUse();
		}
	
		/// <summary>
		/// Performs a logical OR of this bit set with the given bit set.
		/// </summary>
		public void Or(BitSet set)
		{
			if (this == set)
				return;

			// Grows before copying so the extra units of the other set fit.
			ensureCapacity(set.unitsInUse);

			int i;
			// Perform the OR on each logical unit.
			int unitsToMerge = System.Math.Min(unitsInUse, set.unitsInUse);
			for (i = 0; i < unitsToMerge; ++i)
				bits[i] |= set.bits[i];

			// For any remaining logical units which are out of range of original set, copy appropriate bits into original Set.
			for (; i < set.unitsInUse; ++i)
				bits[i] = set.bits[i];

			// Re-calculate unitsInUse
			if (unitsInUse < set.unitsInUse)
				unitsInUse = set.unitsInUse;
		}

		/// <summary>
		/// Performs a logical XOR of this bit set with the given Set.
		/// </summary>
		public void Xor(BitSet set)
		{
			// Ensure that we have enough space for the result.
			int unitsToXOR;
			if (unitsInUse < set.unitsInUse)
			{
				unitsToXOR = unitsInUse;
				// Units past the old size are copied, since XOR with zero is the value itself.
				ensureCapacity(set.unitsInUse);
				unitsInUse = set.unitsInUse;
			}
			else
			{
				unitsToXOR = set.unitsInUse;
			}

			// Perform the XOR on each logical unit.
			int i;
			for (i = 0; i < unitsToXOR; ++i)
				bits[i] ^= set.bits[i];

			// For any remaining logical units which are out of range of original set, copy appropriate bits into original Set
			for (; i < set.unitsInUse; ++i)
				bits[i] = set.bits[i];

			// Re-calculate unitsInUse
			recalculateUnitsInUse();
		}

		public int Size()
		{
			return bits.Length << ADDRESS_BITS_PER_UNIT;
		}

		public override int GetHashCode()
		{
			long h = 1234;
			// Iterates over the whole capacity; unused units are zero, so they do not change the
			// hash.
			for (int i = bits.Length; --i >= 0; ) 
				h ^= bits[i] * (i + 1);
			return (int)((h >> 32) ^ h);
		}
		
		public override bool Equals(object obj)
		{
			if (!(obj is BitSet))
				return false;
			if (this == obj)
				return true;

			BitSet set = (BitSet) obj;
			int n = System.Math.Min(unitsInUse, set.unitsInUse);
			int i;
			// Check if units in use are equal.
			for (i = 0; i < n; ++i)
				if (bits[i] != set.bits[i])
					return false;

			// If lengths are not the same, are excess units zero used?
			if (unitsInUse > n) {
				for (i = n; i < unitsInUse; ++i)
					if (bits[i] != 0)
						return false;
			} 
			else 
			{
				for (i = n; i < set.unitsInUse; ++i)
					if (set.bits[i] != 0)
						return false;
			}
			return true;
		}
		
		/// <summary>
		/// Clone this vector to a new, identical vector. 
		/// </summary>
		public object Clone()
		{			
			BitSet result = null;
			try
			{
				result = (BitSet) this.MemberwiseClone();
			}
			catch(System.Exception)
			{
				throw new System.Exception();
			}
			// Gives the clone its own array so that changes to it do not affect this set.
			result.bits = new long[bits.Length];
			Array.Copy(bits, 0, result.bits, 0, unitsInUse);
			return result;
		}
		
		public override string ToString()
		{
			// Each unit in use covers 64 bit indices to scan.
			int unitlength = unitsInUse << ADDRESS_BITS_PER_UNIT;
			System.Text.StringBuilder result = new System.Text.StringBuilder(8 * unitlength + 2);
			String separator = "";
			result.Append('{');
			
			for (int i = 0; i < unitlength; ++i)
			{
				if (Get(i))
				{
					result.Append(separator);
					separator = ", ";
					result.Append(i);
				}
			}
			result.Append('}');
			return result.ToString();
		}
	}	
}
