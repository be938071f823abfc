#region Using directives

using System;

#endregion

namespace Elrevia.Together.InternalAPI.Registrator
{
	/// <summary>
	/// Class <c>StringComparator</c> it's a simple comparator : compares two strings.
	/// <p> It's used when dealing with <c>Object</c> instance as a registry value and
	/// input value ! All open-api's uses this type of comparator (<c>Object</c> instance
	/// is a real string!, Method and Filed names e.g.). This class is a factory method
	/// for  <c>IValueComparator</c> interface.</p>
	///
	/// @see IValueComparator
	/// </summary>
	public class StringComparator : IValueComparator
	{
		#region Fields

		/// <summary>
		/// Value returned when method <c>compare</c> founds exact match (match of the registred and the input value).
		/// </summary>
		private static int EXACT = 3;

		/// <summary>
		/// Value returned when method <c>compare</c> founds not exact match : for example here is registred value - *, or
		/// the registred or the input value are the given asterisk.
		/// </summary>
		private static int NULL = 1;

		/// <summary>
		/// Value returned when method <c>compare</c> founds no match.
		/// </summary>
		private static int NOT = 0;

		#endregion

		public StringComparator()
		{
		} //---------------------------------------------------------------------

		#region Accesors

		public int compare(object regValue, object inputValue)
		{
			// registred rule is a default rule
			if(regValue == null)
			{
				// A null registered value is a default rule: a weak match against anything,
				// including a null input.
				return NULL;
			}
			// input value is an empty one
			if(inputValue == null)
			{
				// A missing input matches only default rules, which were handled above.
				return NOT;
			}
			// input value is a default one so any registred rule is exact
			if(ValueComparatorInputValue.SUITABLE == (string) inputValue)
			{
				return NULL;
			}
			// registred rule is a default one - not exact one too - should be weaker
			if("*" == (string) regValue)
			{
				return NULL;
			}
			// compare
			if(regValue.Equals(inputValue))
			{
				// Exact scores 3 while wildcards score 1, so at the same position an exact match
				// always outranks a wildcard.
				return EXACT;
			}
			return NOT;
		} //---------------------------------------------------------------------

		/// <summary>
		/// Gives the best score this registered value could reach: a null rule can only score as a
		/// wildcard.
		/// </summary>
		public int getMaxValue(object regValue)
		{
			// registred rule is a default rule
			if(regValue == null)
			{
				return NULL;
			}
			// registred rule is an explicit comparison one
			return EXACT;
		} //---------------------------------------------------------------------

		public string Type
		{
			get
			{
				return ValueComparatorType.STRING;
			}
		} //---------------------------------------------------------------------

		public int MaxValue
		{
			get
			{
				// Used as maxValue when weights are built, so it must be at least as large as
				// anything compare returns.
				return EXACT;
			}
		} //---------------------------------------------------------------------

		#endregion

		#region Mutators

		/// <summary>
		/// This comparator keeps no per-lookup state, so there is nothing to clear.
		/// </summary>
		public void reset(object inputValue)
		{
			// nothing
		} //---------------------------------------------------------------------

		#endregion
	}
}
