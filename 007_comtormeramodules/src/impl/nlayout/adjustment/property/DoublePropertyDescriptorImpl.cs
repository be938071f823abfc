/*
 * Describes a floating-point option with an optional range and a default. validateValue reports
 * whether a string parses to an in-range double. parseValue substitutes the default for
 * unparseable or null input and clamps the result into the range.
 */
namespace com.tormera.modules.impl.nlayout.adjustment.property
{
	public class DoublePropertyDescriptorImpl : PropertyDescriptorImpl, com.tormera.modules.nlayout.adjustment.DoublePropertyDescriptor
	{
		public const double DEFAULT_DEFAULT_VALUE = 0;
		protected internal double myDefaultValue;
		public virtual double MaxValue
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
		public virtual double MinValue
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
		/// <summary>
		/// Until MinValue or MaxValue is set, the range spans all finite doubles, so clamping has
		/// no effect.
		/// </summary>
		protected internal double myMaxValue = System.Double.MaxValue;
		protected internal double myMinValue = System.Double.MinValue;
		public virtual double DefaultValue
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
				// Formatted with the current culture, as is the Double.Parse input below.
				return myDefaultValue.ToString();
			}
		}
		
		public DoublePropertyDescriptorImpl(string name):base(name, 2)
		{
		}
		
		public virtual bool valueIsInBounds(double value)
		{
			return myMinValue <= value && value <= myMaxValue;
		}
		
		/// <summary>
		/// Rejects where parseValue clamps: with range 0..1, "1.5" fails here but parses to 1.
		/// </summary>
		public override bool validateValue(string claimantOptionValue)
		{
			if (claimantOptionValue == null)
				return false;
			double value;
			try
			{
				value = System.Double.Parse(claimantOptionValue);
			}
			catch (System.FormatException)
			{
				return false;
			}
			return valueIsInBounds(value);
		}
		
		public override System.Object parseValue(string claimantOptionValue)
		{
			// The default also goes through clamping, so a default outside the range comes back as
			// the nearest bound.
			double value = myDefaultValue;
			try
			{
				value = System.Double.Parse(claimantOptionValue);
			}
			catch (System.FormatException)
			{
			}
			catch (System.ArgumentNullException)
			{
			}
			catch (System.NullReferenceException)
			{
			}
			return getValidatedValue(value);
		}
		
		private double getValidatedValue(double value)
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
