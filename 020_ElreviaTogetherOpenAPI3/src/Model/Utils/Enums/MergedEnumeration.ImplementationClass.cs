/*
 * Chains a list of enumerations into one, reading one item ahead. advance fills myCurrent from the
 * current source, or moves on to the next source, and sets myCurrentEnum to -1 once all are spent.
 * hasMoreElements is true only while the look-ahead is non-null, so a null item from a source ends
 * the merge early. Reset starts again at the first source but does not reset the sources.
 */
using Elrevia.Together.OpenAPI3.Model.Enums;
using System.Collections.Generic;

namespace Elrevia.Together.OpenAPI3.Model.Utils.Enums
{
	internal class MergedEnumeration<T, TE> : StubEnumerationAdapter<T> where TE : Enumeration
	{
		private List<TE> myEnums;

		private T myCurrent;

		private int myCurrentEnum;

		public MergedEnumeration(List<TE> enums)
		{
			myEnums = enums;
			Reset();
		}

		public override bool hasMoreElements()
		{
			return myCurrent != null;
		}

		/// <summary>
		/// Returns the item already held; the finally block then fetches the following one.
		/// </summary>
		public override object nextElement()
		{
			try
			{
				return myCurrent;
			}
			finally
			{
				advance();
			}
		}

		public override void Reset()
		{
			myCurrentEnum = 0;
			myCurrent = default(T);
			advance();
		}

		public override T next()
		{
			return (T)nextElement();
		}

		/// <summary>
		/// For example, sources [a], empty, [b] give a then b, because the recursion skips the
		/// empty source; null entries in the list are skipped too.
		/// </summary>
		private void advance()
		{
			if (myCurrentEnum == -1)
			{
				return;
			}
			if (myEnums.Count <= myCurrentEnum)
			{
				return;
			}
			TE val = myEnums[myCurrentEnum];
			if (val != null && val.hasMoreElements())
			{
				myCurrent = (T)val.nextElement();
				return;
			}
			if (myCurrentEnum + 1 >= myEnums.Count)
			{
				myCurrent = default(T);
				myCurrentEnum = -1;
			}
			else
			{
				myCurrentEnum++;
				advance();
			}
		}
	}
}
