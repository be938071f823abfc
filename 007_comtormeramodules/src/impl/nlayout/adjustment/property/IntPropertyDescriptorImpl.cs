/*
 * Integer counterpart of the double descriptor, with bounds that default to the whole Int32 range.
 * validateValue accepts only strings that parse to an in-range integer. parseValue falls back to
 * the default on a format error and clamps the result into [MinValue, MaxValue].
 */
namespace com.tormera.modules.impl.nlayout.adjustment.property
{
	using System;
	public class IntPropertyDescriptorImpl : PropertyDescriptorImpl, com.tormera.modules.nlayout.adjustment.IntPropertyDescriptor
	{
		public const int DEFAULT_DEFAULT_VALUE = 0;
		protected internal int myDefaultValue;
		public virtual int MaxValue
		{
			set
			{
				myMaxValue = value;
			}
			
			get
			{
				return myMaxValue;
			}
		}
		public virtual int MinValue
		{
			set
			{
				myMinValue = value;
			}
			
			get
			{
				return myMinValue;
			}
		}
		protected internal int myMaxValue = System.Int32.MaxValue;
		protected internal int myMinValue = System.Int32.MinValue;
		public virtual int DefaultValue
		{
			set
			{
				myDefaultValue = value;
			}
			
			get
			{
				return myDefaultValue;
			}
		}
		
		public override string DefaultValueString
		{
			get
			{
				return System.Convert.ToString(myDefaultValue);
			}
		}
		
		public IntPropertyDescriptorImpl(string name):base(name, 1)
		{
		}
		
		/// <summary>
		/// Both bounds are inclusive: with MinValue 3 and MaxValue 100, 3 and 100 pass and 101
		/// fails.
		/// </summary>
		public virtual bool valueIsInBounds(int value)
		{
			return myMinValue <= value && value <= myMaxValue;
		}
		
		/// <summary>
		/// Returns false for text that is not an integer, such as "4.5" or "abc".
		/// </summary>
		public override bool validateValue(string claimantOptionValue)
		{
			int value;
			try
			{
				value = System.Int32.Parse(claimantOptionValue);
			}
			catch (System.FormatException)
			{
				return false;
			}
			return valueIsInBounds(value);
		}
		
		public override System.Object parseValue(string claimantOptionValue)
		{
			// Example with range 3..100 and default 10: "abc" gives 10, "250" gives 100, "-5"
			// gives 3.
			int value = myDefaultValue;
			try
			{
				value = System.Int32.Parse(claimantOptionValue);
			}
			catch (System.FormatException)
			{
			}
			return getValidatedValue(value);
		}
		
		private int getValidatedValue(int value)
		{
			if (value < myMinValue)
				return myMinValue;
			if (value > myMaxValue)
				return myMaxValue;
			return value;
		}
		
		public override string ToString()
		{
			return base.ToString() + ", min value = " + myMinValue + ", max value = " + myMaxValue + ", def vaklue = " + myDefaultValue + "\n";
		}
	}
}
