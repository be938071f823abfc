/*
 * Ordered registrator that picks its comparator array by the first exact key, from a dictionary of
 * IValueComparator arrays. The constructor stores the largest maximum over all arrays as the
 * shared MaxComparatorValue; it starts from 0, so an empty dictionary gives 0.
 */
using System.Collections;

namespace Elrevia.Together.InternalAPI.Registrator
{
	public class ComposedMultiOrderedRegistrator : ComposedOrderedRegistrator
	{
		private IDictionary myComparators;
		private int myMaxValue;

		public ComposedMultiOrderedRegistrator(IDictionary comparators) : base()
		{
			myComparators = comparators;
			IEnumerator cursor = comparators.Values.GetEnumerator();
			while (cursor.MoveNext())
			{
				IValueComparator[] comp = (IValueComparator[]) cursor.Current;
				int compMax = RegistratorUtil2.getMaximumValue(comp);
				if (compMax > myMaxValue)
					myMaxValue = compMax;
			}
		}

		protected override IValueComparator[] getComparators(object[] exactRegistryKeys)
		{
			return (IValueComparator[]) myComparators[exactRegistryKeys[0]];
		}

		protected override int MaxComparatorValue
		{
			get { return myMaxValue; }
		}
	}
}
