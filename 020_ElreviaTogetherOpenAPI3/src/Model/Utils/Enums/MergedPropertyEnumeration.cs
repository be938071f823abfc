namespace Elrevia.Together.OpenAPI3.Model.Utils.Enums
{
    using Elrevia.Together.OpenAPI3.Model.Elements;
    using Elrevia.Together.OpenAPI3.Model.Enums;
    using Elrevia.Together.OpenAPI3.Model.Utils.Enums;

    /// <summary>
    /// merges 2 or more property enumerations into one using the order of merge.
    /// </summary>
    /// <date>12/9/2003</date>
    internal class MergedPropertyEnumeration : StubPropertyEnumerationAdapter
	{
		/// <summary>
		/// Constructs a new merged instance of PropertyEnumeration. All
		/// enumerator will be merged in the passed order.
		/// </summary>
		/// <param name="enums">the enumerations to be merged in order</param>
		public MergedPropertyEnumeration(PropertyEnumeration[] enums)
		{
			// Reset moves to the first element at once, so hasMoreElements is correct before the
			// first call to next.
			myEnums = enums;
			Reset();
		}

		/// <summary>
		/// Until this method returns <code>false</code> next element will never return null
		/// </summary>
		/// <returns><code>true</code> if next element will return non <code>null</code> element</returns>
		public override bool hasMoreElements()
		{
			return myCurrent != null;			
		}

		/// <summary>
		/// Elements are enumerated from not <code>null</code> enumerations until null is reached.
		/// </summary>
		/// <returns>the next non <code>null</code> element or <code>null</code>, if all elements are enumerated</returns>
		public override object nextElement()
		{
			try
			{
				// The finally block runs after the return value is taken, so the caller gets the
				// pre-read element and the next one is read ahead.
				return myCurrent;
			}
			finally 
			{
				advance();
			}
		}

		/// <summary>
		/// Resets all of the underlying enumerations and prepares this enumeration to process.
		/// </summary>
		public override void Reset() 
		{ 
			myCurrentEnum = 0;
			myCurrent = null;
			advance();
		}

		/// <summary>
		/// Until this method returns <code>false</code> method next will never return null
		/// </summary>
		/// <returns><code>true</code> if next element will return non <code>null</code> element</returns>
		/// <date>12/19/2003</date>
		public override Property next () {
			return (Property) nextElement();
		}

		/// <summary>
		/// Moves forward to next element
		/// </summary>
		private void advance()
		{
			// -1 marks that every source has been used up; further calls keep the enumeration at
			// its end.
			if(myCurrentEnum == -1)
			{
				return;
			}
			// Null entries in the array are skipped, as are empty sources. E.g. {A(2 items), null,
			// B(1)} gives 3 elements.
			if(myEnums[myCurrentEnum] != null && myEnums[myCurrentEnum].hasMoreElements())
			{
				myCurrent = myEnums[myCurrentEnum].next();
			}
			else
			{
				if(myCurrentEnum + 1 >= myEnums.Length)
				{
					myCurrent = null;
					myCurrentEnum = -1;
				}
				else
				{
					myCurrentEnum ++;
					// Recursion depth grows with the number of empty or null sources in a row.
					advance();
				}
			}
		}

		/// <summary>
		/// Elements to be merged
		/// </summary>
		private PropertyEnumeration[]  myEnums;
		/// <summary>
		/// The current element recieved from some of the underlying enumerations
		/// </summary>
		private Property  myCurrent;
		/// <summary>
		/// The index of of the current underlying enumeration in the array
		/// </summary>
		private int   myCurrentEnum;
	}

}
