/*
 * Mutable, comparable int holder that starts at Int32.MinValue when built without a value.
 * Equality is by value.
 */
namespace com.tormera.modules.nlayout.util
{
	using System;
	
	public class MutableInteger : System.IComparable
	{
		virtual public int Value
		{
			get
			{
				return myValue;
			}
			
			set
			{
				myValue = value;
			}
			
		}
		
		public static readonly int DEFAULT_VALUE = System.Int32.MinValue;
		private int myValue = DEFAULT_VALUE;
		
		public MutableInteger()
		{
		}

		public MutableInteger(int value)
		{
			myValue = value;
		}
		
		/// <summary>
		/// Orders by descending value: this 5 compared with other 3 gives -1, so 5 sorts first. Any
		/// object that is not a MutableInteger compares as equal.
		/// </summary>
		public virtual int CompareTo(System.Object o)
		{
			if (!(o is MutableInteger))
			{
				return 0;
			}
			
			int intValue = ((MutableInteger) o).Value;
			if (intValue < myValue)
			{
				return - 1;
			}
			if (intValue > myValue)
			{
				return 1;
			}
			return 0;
		}
		 
		public override bool Equals(System.Object obj)
		{
			if (!(obj is MutableInteger))
			{
				return false;
			}
			return ((MutableInteger) obj).Value == myValue;
		}
		  
		public override System.String ToString()
		{
			return "mi(" + myValue + ") ";
		}
		
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
