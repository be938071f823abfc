/*
 * Describes an option whose value must be one of a list of strings, with the default chosen by
 * index into that list. Validation is plain membership in the list. parseValue returns the input
 * when it is a member and the default string otherwise.
 */
namespace com.tormera.modules.impl.nlayout.adjustment.property
{
	public class SelectPropertyDescriptorImpl : PropertyDescriptorImpl, com.tormera.modules.nlayout.adjustment.SelectPropertyDescriptor
	{
		public const int DEFAULT_INDEX = 0;
		/// <summary>
		/// Returned by DefaultValue when the index does not point into the list, including when
		/// Values is still null.
		/// </summary>
		public const string WRONG_VALUE = "no value";
		protected internal System.Collections.IList myValues;
		protected internal int myDefaultValueIndex;
		
		public virtual string DefaultValue
		{
			get
			{
				if (!indexIsValid(myDefaultValueIndex))
					return WRONG_VALUE;
				return (string) myValues[myDefaultValueIndex];
			}
			
		}
		public virtual int DefaultValueIndex
		{
			// An out-of-range index is ignored and the previous one kept, so Values must be set
			// first. With Values ["a","b"], setting 1 selects "b", while setting 5 leaves the
			// index unchanged.
			set
			{
				if (indexIsValid(value))
					myDefaultValueIndex = value;
			}
			
			get
			{
				return myDefaultValueIndex;
			}
		}
		
		public override string DefaultValueString
		{
			get
			{
				return DefaultValue;
			}
		}
		
		public virtual System.Collections.IList Values
		{
			set
			{
				// Replacing the list does not recheck the stored index, so a shorter list can make
				// DefaultValue return WRONG_VALUE.
				myValues = value;
			}
			
			get
			{
				return myValues;
			}
		}
		
		public SelectPropertyDescriptorImpl(string name):base(name, 8)
		{
		}
		
		public virtual bool indexIsValid(int index)
		{
			if (myValues == null || index < 0 || index >= myValues.Count)
				return false;
			return true;
		}
		
		public virtual bool valueIsValid(string value)
		{
			if (myValues == null)
				return false;
			
			// Membership uses the list's Contains, so a string must match an entry exactly,
			// including case.
			return myValues.Contains(value);
		}
		
		public override bool validateValue(string claimantOptionValue)
		{
			return valueIsValid(claimantOptionValue);
		}
		
		public override System.Object parseValue(string claimantOptionValue)
		{
			if (valueIsValid(claimantOptionValue))
				return claimantOptionValue;
			return DefaultValue;
		}
		
		public override string ToString()
		{
			return base.ToString() + ", values = \n" + SupportClass.CollectionToString(myValues) + "\n, def index = " + myDefaultValueIndex + "\n";
		}
	}
}
