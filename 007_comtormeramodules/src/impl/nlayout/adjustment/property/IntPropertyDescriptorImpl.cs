namespace com.tormera.modules.impl.nlayout.adjustment.property
{
	using System;
	/// <summary>
	/// Descriptor for an integer option with an inclusive range that defaults to the full Int32
	/// range.
	/// </summary>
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
		
		/// <summary>
		/// Type code 1 marks this as the integer kind of descriptor.
		/// </summary>
		public IntPropertyDescriptorImpl(string name):base(name, 1)
		{
		}
		
		public virtual bool valueIsInBounds(int value_Renamed)
		{
			return myMinValue <= value_Renamed && value_Renamed <= myMaxValue;
		}
		
		/// <summary>
		/// Only FormatException is caught here, so null or out-of-Int32 text propagates an
		/// exception instead of returning false.
		/// </summary>
		public override bool validateValue(string claimantOptionValue)
		{
			int value_Renamed;
			try
			{
				value_Renamed = System.Int32.Parse(claimantOptionValue);
			}
			catch (System.FormatException)
			{
				return false;
			}
			return valueIsInBounds(value_Renamed);
		}
		
		/// <summary>
		/// Unparseable text yields the default, and the result is clamped; with SIZE_OFFSET limits,
		/// "2" becomes 3.
		/// </summary>
		public override System.Object parseValue(string claimantOptionValue)
		{
			int value_Renamed = myDefaultValue;
			try
			{
				value_Renamed = System.Int32.Parse(claimantOptionValue);
			}
			catch (System.FormatException)
			{
			}
			return getValidatedValue(value_Renamed);
		}
		
		private int getValidatedValue(int value_Renamed)
		{
			if (value_Renamed < myMinValue)
				return myMinValue;
			if (value_Renamed > myMaxValue)
				return myMaxValue;
			return value_Renamed;
		}
		
		public override string ToString()
		{
			return base.ToString() + ", min value = " + myMinValue + ", max value = " + myMaxValue + ", def vaklue = " + myDefaultValue + "\n";
		}
	}
}
