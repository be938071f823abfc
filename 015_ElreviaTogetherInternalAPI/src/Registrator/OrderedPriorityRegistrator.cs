#region Using directives

using System.Collections;

#endregion

namespace Elrevia.Together.InternalAPI.Registrator
{
	/// <summary>
	/// Class <c>OrderedPriorityRegistrator</c> is used to register item with their user's defined priority.
	/// <p> This class provides methods:
	/// <ul>
	/// <li> to register item based on array of registry values,
	/// <li> to find registered items the one with greatest priority or all registered items with same priority.
	/// </ul>
	/// </p>
	///
	/// @see Elrevia.Together.InternalAPI.Registrator.OrderedPriorityRegistrator
	/// </summary>
	public class OrderedPriorityRegistrator
	{
		#region Fields

		private IValueComparator[] myComparators;

		/// <summary>
		/// Derived from the comparators and used as the base of the positional weights; it is only
		/// recomputed through setComparators.
		/// </summary>
		private int myMaxValue;

		/// <summary>
		/// Each item of this <c>ArrayList</c> is <c>RegistryPair</c> instance.
		/// </summary>
		///
		/// <seealso cref="Elrevia.Together.InternalAPI.Registrator.RegistryPair"/>
		private ArrayList myRegistryList = new ArrayList();

		#endregion

		#region Constructors

		/// <summary>
		/// Empty constructor: it s necessary to explicit set value comparator (see method setComparators).
		/// </summary>
		///
		/// @see #setComparators
		public OrderedPriorityRegistrator()
		{
		} //---------------------------------------------------------------------

		/// <summary>
		/// Constructor - witch explicit comparator
		/// </summary>
		///
		/// <param name="comparators"> an array of<c> IValueComparator</c> interfaces </param>
		public OrderedPriorityRegistrator(params IValueComparator[] comparators)
		{
			// Goes through setComparators so that myMaxValue is computed together with the
			// comparators.
			setComparators(comparators);
		} //---------------------------------------------------------------------

		#endregion

		#region Mutators

		/// <summary>
		/// Sets <c>IValueComparator</c> interfaces needed to compare items.
		/// </summary>
		///
		/// <param name="comparators"> an array of<c> IValueComparator</c> interfaces </param>
		public void setComparators(IValueComparator[] comparators)
		{
			myComparators = comparators;
			// Comparators and their maximum must change together; replacing comparators after
			// registrations changes how every existing pair is weighted.
			myMaxValue = RegistratorUtil2.getMaximumValue(myComparators);
		} //---------------------------------------------------------------------

		#endregion

		#region Operations

		/// <summary>
		/// Registers specified item with specified in the given array values.
		/// The given argument can be null - in this case it's registers a default registry.
		/// Method returns false only if the given item is null.
		/// </summary>
		///
		/// <param name="registryValues"> an array of <c>Object</c> instances </param>
		/// <param name="regItem"> an <c>Object</c> instance - the registered item  </param>
		///
		/// <returns> <b>true</b> if the given item is not null else <b>false</b>  </returns>
		public virtual bool registerItem(object[] registryValues, object regItem)
		{
			if(regItem == null)
			{
				return false;
			}
			// The helper's own success flag is ignored, so true is returned even when adding the
			// pair failed.
			RegistratorUtil2.registerPriorityItem(myRegistryList, registryValues, regItem, myComparators, myMaxValue);
			return true;
		} //---------------------------------------------------------------------

		public ICollection getRegistryItems(object[] inputValues, bool greatestPriority)
		{
			return getRegistryObjects(inputValues, greatestPriority, true);
		} //---------------------------------------------------------------------

		public ICollection getRegistryPairs(object[] inputValues, bool greatestPriority)
		{
			return getRegistryObjects(inputValues, greatestPriority, false);
		} //---------------------------------------------------------------------

		/// <summary>
		/// Returns a registry objects according to the value of the given arguments :
		/// <ul>
		/// <li> If <c>greatestPrior</c> is <b>true</b> (default) it's returned collection of registered items with the greatest priority.
		/// <li> Else it's returned a sorted collection of registered items according to priority.
		/// </ul>
		/// Registered  items can  have as argument :
		/// <ul>
		/// <li> an <c>Object</c> instance - this is the parametted item,
		/// <li> or a <c>RegistryPair</c> instance - this is one of parametted items plus its array of <c>Object</c> instances.
		/// </ul>
		/// Registry pairs are usefull when trying to find the proper registered item : all item are unique in this case.
		/// </summary>
		///
		/// <param name="inputValues"> <c>Object[]</c> as specified by user to be compared to given comparator </param>
		/// <param name="greatestPriority">  <b>true</b> if it'should be return only registred items with greatest priority, else <b>false</b>  </param>
		/// <param name="onlyItems"> <b>true</b> if user need items else <b>false</b> if user need registry pairs  </param>
		///
		/// <returns> collection of registry items or registry pairs </returns>
		///
		/// <seealso cref="Elrevia.Together.InternalAPI.Registrator.RegistryPair"/>
		protected virtual ICollection getRegistryObjects(object[] inputValues, bool greatestPriority, bool onlyItems)
		{
			// Returns null for null or empty input; in pair mode every result is a new
			// RegistryPairExt carrying its weight.
			return RegistratorUtil2.getItemsByPriority(myRegistryList, inputValues, myComparators, myMaxValue, greatestPriority, onlyItems);
		} //---------------------------------------------------------------------

		/// <summary>
		/// Returns the registered item with the greatest priority for the given input values.
		/// Registry pairs are usefull when trying to find the proper registered item : all item are unique in this case.
		/// </summary>
		///
		/// <param name="inputValues">     <c>Object[]</c> as specified by user <br />
		///                                inputValues - object[] as specified by user to be compared to given comparator </param>
		/// <param name="greatestPriority"> <b>true</b> if it'should be return only registred items with greatest priority, else <b>false</b> </param>
		///
		/// <returns> a registry object </returns>
		///
		/// <seealso cref="Elrevia.Together.InternalAPI.Registrator.RegistryPair"/>
		public object getRegistryItem(object[] inputValues, bool greatestPriority)
		{
			// Returns the single heaviest item; on ties the one registered first wins.
			return getRegistryObject(inputValues, greatestPriority, true);
		} //---------------------------------------------------------------------

		/// <summary>
		/// Returns the registry pair with the greatest priority for the given input values.
		/// Registry pairs are usefull when trying to find the proper registered item : all item are unique in this case.
		/// </summary>
		///
		/// <param name="inputValues">     <c>Object[]</c> as specified by user <br />
		///                                inputValues - object[] as specified by user to be compared to given comparator
		/// </param>
		/// <param name="greatestPriority"> <b>true</b> if it'should be return only registred items with greatest priority, else <b>false</b></param>
		///
		/// <returns> a registry pair </returns>
		///
		/// <seealso cref="Elrevia.Together.InternalAPI.Registrator.RegistryPair"/>
		public object getRegistryPair(object[] inputValues, bool greatestPriority)
		{
			return getRegistryObject(inputValues, greatestPriority, false);
		} //---------------------------------------------------------------------

		/// <summary>
		/// Returns the registry object with the greatest priority for the given input values.
		/// Registered  items can  have as argument :
		/// <ul>
		/// <li> an <c>Object</c> instance - this is the parametted item,
		/// <li> or a <c>RegistryPair</c> instance - this is one of parametted items plus its array of <c>Object</c> instances.
		/// </ul>
		/// Registry pairs are usefull when trying to find the proper registered item : all item are unique in this case.
		/// </summary>
		///
		/// <param name="inputValues">  <c>Object[]</c> as specified by user to be compared to given comparator </param>
		/// <param name="onlyItem"> <b>true</b> if method return a registry item, <b>false</b> if method return a registry pair </param>
		///
		/// <returns> a registry object : item or registry pair </returns>
		///
		/// <seealso cref="Elrevia.Together.InternalAPI.Registrator.RegistryPair"/>
		protected virtual object getRegistryObject(object[] inputValues, bool greatestPriority, bool onlyItem)
		{
			// greatestPriority is not passed on; this lookup always returns only the heaviest
			// match.
			return RegistratorUtil2.getItemByPriority(myRegistryList, inputValues, myComparators, myMaxValue, onlyItem);
		} //---------------------------------------------------------------------

		#endregion
	}
}
