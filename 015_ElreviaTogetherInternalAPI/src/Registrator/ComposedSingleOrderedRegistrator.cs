/*
 * Ordered registrator that uses one comparator array for every key path. The parameterless
 * constructor leaves the comparators null and the maximum at 0 until setComparators is called, and
 * that call recomputes the maximum with the array.
 */
namespace Elrevia.Together.InternalAPI.Registrator
{
	public class ComposedSingleOrderedRegistrator : ComposedOrderedRegistrator
	{
		private IValueComparator[] myComparators;
		private int myMaxValue;

		public ComposedSingleOrderedRegistrator() : base()
		{
		}

		public ComposedSingleOrderedRegistrator(IValueComparator[] comparators) : this()
		{
			setComparators(comparators);
		}

		public virtual void setComparators(IValueComparator[] comparators)
		{
			this.myComparators = comparators;
			myMaxValue = RegistratorUtil2.getMaximumValue(this.myComparators);
		}

		protected override IValueComparator[] getComparators(object[] exactRegistryKeys)
		{
			return myComparators;
		}

		protected override int MaxComparatorValue
		{
			get { return myMaxValue; }
		}
	}
}
