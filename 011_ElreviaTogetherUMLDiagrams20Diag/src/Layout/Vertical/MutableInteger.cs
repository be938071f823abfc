/*
 * Mutable integer box used for working positions, so several tables can share one value and update
 * it in place; Int32.MinValue is its default marker.
 */
using System;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical
{
	
	internal class MutableInteger 
	{
		
		public static readonly int DEFAULT_VALUE = System.Int32.MinValue;
		private int myValue = DEFAULT_VALUE;
		
		public MutableInteger(int value)
		{
			myValue = value;
		}
		
		public int getValue()
		{
			return myValue;
		}
		
		public void setValue(int value)
		{
			this.myValue = value;
		}
		
		/// <summary>
		/// Returns -1 when this value is larger, 1 when it is smaller, and 0 when they are equal or
		/// the argument is not a MutableInteger.
		/// </summary>
		public int compareTo(Object o)
		{
			if (!(o is MutableInteger))
			{
				return 0;
			}
			int otherValue = ((MutableInteger) o).getValue();
			if (otherValue < myValue)
			{
				return - 1;
			}
			else if (otherValue > myValue)
			{
				return 1;
			}
			else
			{
				return 0;
			}
		}
		
		public String toString()
		{
			return "mi(" + myValue + ") ";
		}
	}
}
