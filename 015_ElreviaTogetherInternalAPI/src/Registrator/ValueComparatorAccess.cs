namespace Elrevia.Together.InternalAPI.Registrator
{
	/// <summary>
	/// Class <c>ValueComparatorAccess</c> it's a factory for <c>IValueComparator</c>.
	/// </summary>
	///
	public class ValueComparatorAccess
	{
		#region Fields

		/// <summary>
		/// Each getter creates its comparator once and then returns the same instance. The check
		/// and assignment are not synchronized, so two threads calling at the same time can each
		/// create one.
		/// </summary>
		private static IValueComparator stringComparator;

		private static IValueComparator metaComparator;

		private static IValueComparator metaclassComparator;

		private static IValueComparator metaComparator2;

		private static IValueComparator metaclassComparator2;

		private static IValueComparator elementPropertyComparator;

		#endregion

		#region Static

		/// <summary>
		/// Returns the string comparator.
		/// </summary>
		///
		/// <returns> a <c>StringComparator</c> instance </returns>
		///
		/// <seealso cref="StringComparator"/>
		public static IValueComparator getStringComparator()
		{
			if(stringComparator == null)
			{
				stringComparator = new StringComparator();
			}
			return stringComparator;
		} //---------------------------------------------------------------------

		/// <summary>
		/// Returns an update meta and category comparator.
		/// </summary>
		///
		/// <returns> a <c>MetaAndCategoryComparator</c> instance </returns>
		///
		/// <seealso cref="MetaAndCategoryComparator"/>
		public static IValueComparator getMetaAndCategoryComparator()
		{
			if(metaComparator == null)
			{
				metaComparator = new MetaAndCategoryComparator();
			}
			return metaComparator;
		} //---------------------------------------------------------------------

		/// <summary>
		/// Returns an updated meta and category comparator.
		/// </summary>
		///
		/// <returns> a <c>MetaAndCategoryComparator2</c> instance </returns>
		///
		/// <seealso cref="MetaAndCategoryComparator2"/>
		public static IValueComparator getMetaAndCategoryComparator2()
		{
			if(metaComparator2 == null)
			{
				metaComparator2 = new MetaAndCategoryComparator2();
			}
			return metaComparator2;
		} //---------------------------------------------------------------------

		/// <summary>
		/// Returns a meta and fields comparator.
		/// </summary>
		///
		/// <returns> a <c>MetaFieldsComparator</c> instance </returns>
		/// 
		/// <seealso cref="MetaFieldsComparator"/>
		public static IValueComparator getMetaFieldComparator()
		{
			if(metaclassComparator == null)
			{
				metaclassComparator = new MetaFieldsComparator();
			}
			return metaclassComparator;
		} //---------------------------------------------------------------------

		/// <summary>
		/// Returns an updated meta fields comparator.
		/// </summary>
		///
		/// <returns> a <c>MetaFieldsComparator2</c> instance </returns>
		///
		/// <seealso cref="MetaFieldsComparator2"/>
		public static IValueComparator getMetaFieldComparator2()
		{
			if(metaclassComparator2 == null)
			{
				metaclassComparator2 = new MetaFieldsComparator2();
			}
			return metaclassComparator2;
		} //---------------------------------------------------------------------

		/// <summary>
		/// Factory method for <c>ElementPropertyComparator</c> comparator.
		/// </summary>
		public static IValueComparator getElementPropertyComparator()
		{
			if(elementPropertyComparator == null)
			{
				elementPropertyComparator = new ElementPropertyComparator();
			}
			return elementPropertyComparator;
		} //---------------------------------------------------------------------

		#endregion
	}
} //-------------------------------------------------------------------------
