#region Using directives

using System;
using System.Collections;

using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.InternalAPI.Util;

#endregion

namespace Elrevia.Together.InternalAPI.Registrator
{
	/// <summary>
	/// Class <c>RegistratorUtil2</c> contains utility methods to work with <c>IValueComparator</c> interface and
	/// <c>ArrayList</c> for finding items according to priority and registering item in registry.
	/// </summary>
	public abstract class RegistratorUtil2
	{
		#region Fields

		/// <summary>
		/// Shared zero-length array used when no comparators are given, so the weight loops run
		/// zero times instead of failing on null.
		/// </summary>
		private static readonly IValueComparator[] myEmptyComparatorArray = new IValueComparator[ 0 ];

		#endregion

		#region Inner classes

		/// <summary>
		/// Comparator for <c>RegistryPair</c>.
		/// </summary>
		private class WeightComparer : IComparer
		{
			/// table of registry items and their weights
			private LinkedHashtable myTable;

			/// <summary>
			/// Constructor.
			/// </summary>
			///
			/// <param name="table"> the table which holds registry items and their weights </param>
			public WeightComparer(LinkedHashtable table)
			{
				// The table maps each result object to its weight; every object passed to Compare
				// must be a key with a double value, or the cast throws.
				myTable = table;
			} //-----------------------------------------------------------------

			/// <summary>
			/// Compares two Object instances.
			/// </summary>
			/// 
			/// <param name="x"> the first object to compare </param>
			/// <param name="y"> the second object to compare </param>
			///
			/// <returns> a positive number if the first object is greater than
			///           the second one or a negative number in the opposite case.
			///           Returns 0 if both objects are equals </returns>
			public int Compare(object x, object y)
			{
				double l1 = (double) myTable[ x ];
				double l2 = (double) myTable[ y ];
				// Negated so that heavier objects sort first; equal weights give 0 and keep their
				// insertion order under the stable sort.
				return - l1.CompareTo(l2);
			} //-----------------------------------------------------------------
		} //-----------------------------------------------------------------------

		#endregion

		#region Static

		/// <summary>
		/// Returns the maximum value attained by the given <c>IValueComparator</c> interfaces.
		/// </summary>
		/// 
		/// <param name="valueComparators"> an array containing <c>IValueComparator</c> instances </param>
		/// 
		/// <returns> the maximum value attained by the given <c>IValueComparator</c> interfaces </returns>
		internal static int getMaximumValue(IValueComparator[] valueComparators)
		{
			// Starting from zero means an empty array yields 0, which makes the base (maxValue +
			// 1) equal 1 and collapses all positional weights.
			int maxValue = 0;
			for(int i = 0; i < valueComparators.Length; i++)
			{
				IValueComparator valueComparator = valueComparators[ i ];
				int value = valueComparator.MaxValue;
				if(value > maxValue)
				{
					maxValue = value;
				}
			} //---------------------------------------------------------------
			return maxValue;
		} //---------------------------------------------------------------------

		/// <summary>
		/// Calculates the maximum weight for a registry pair.
		/// </summary>
		/// 
		/// <param name="comparators">     an array containing <c>IValueComparator</c> instances </param>
		/// <param name="regValues">       an array containing <c>Object</c> instances </param>
		/// <param name="maxValue">        an int value representing the maximum value of all specified comparators </param>
		/// 
		/// <returns> a double value representing the maximum weight for a pair with the specified arguments </returns>
		internal static double getMaximumWeight(IValueComparator[] comparators, Object[] regValues, int maxValue)
		{
			// Each comparator contributes its maximum times (maxValue + 1) raised to its distance
			// from the end, so earlier keys dominate later ones. With two comparators and maxValue
			// 3, base 4: an exact first key scores 3*16 = 48, more than any second key can add (at
			// most 3*4 = 12).
			double maxWeight = 0.0;
			if(comparators == null)
			{
				// With no comparators every registration weighs the same fixed amount.
				maxWeight = 1.0;
			} else
			{
				bool definedAsterisk = false;
				int comparatorMaxValue = 0;
				for(int i = 0; i < comparators.Length; i++)
				{
					if(definedAsterisk)
					{
						// Once a wildcard (null) key has been met, later positions are scored at the
						// comparator's overall maximum instead of from their own registered value.
						comparatorMaxValue = comparators[ i ].MaxValue;
					} else
					{
						// Registrations shorter than the comparator list are treated as having
						// null in the missing positions.
						Object regValue = (regValues.Length > i) ? regValues[ i ] : null;
						comparatorMaxValue = comparators[ i ].getMaxValue(regValue);
						definedAsterisk = (regValue == null);
					}
					maxWeight += comparatorMaxValue * Math.Pow(maxValue + 1, comparators.Length - i);
				}
			}
			return maxWeight;
		} //---------------------------------------------------------------------

		/// <summary>
		/// Registers an item in specified list.
		/// </summary>
		/// 
		/// <param name="registryList">    an <c>ArrayList</c> instance where should be registered a new item </param>
		/// <param name="registryValues">  an array of <c>Object</c> instances </param>
		/// <param name="regItem">         new registered item </param>
		/// <param name="comparators">     an array of <c>IValueComparator</c> instances </param>
		/// <param name="maxValue">        an int value representing the maximum value of all specified comparators </param>
		/// 
		/// <returns> <b>true</b> if item is successfully registered or <b>false</b> otherwise </returns>
		internal static bool registerPriorityItem(ArrayList registryList, Object[] registryValues, Object regItem, IValueComparator[] comparators, int maxValue)
		{
			bool result = true;
			try
			{
				// A null key array is stored as an empty one, which lookups treat as the default
				// registration.
				Object[] regValues = (registryValues == null) ? new object[ 0 ] : registryValues;
				RegistryPair newPair = new RegistryPair(regValues, regItem);
				registryList.Add(newPair);
			} catch(Exception ex)
			{
				// Throws NullReferenceException if regItem is null; callers in this file reject a
				// null item before getting here.
				DebugMonitor.Trace("RegistratorUtil", "EXCEPTION!", "Item wasn't registered : " + regItem.ToString());
				DebugMonitor.TraceException("RegistratorUtil", ex);
				result = false;
			}
			return result;
		} //---------------------------------------------------------------------

		/// <summary>
		/// Finds in the given list registered objects suitable to the given input values with following conditions :
		/// if <c>greatestPrior</c> is <b>true</b> then method returns a collection of registered objects with the
		/// greatest priority (weight) otherwise returns sorted collection of registered objects according to priafe that
		/// returns these collections depending on <c>onlyItem</c> property.
		/// </summary>
		/// 
		/// <param name="registryList">  list containing registered objects </param>
		/// <param name="inputValues">   an array of <c>Object</c> instances </param>
		/// <param name="comparators">   an array of <c>IValueComparator</c> instances </param>
		/// <param name="maxValue">      an int value representing the maximum value of all specified comparators </param>
		/// <param name="greatestPriority"> <b>true</b> if should be looked up only all registered items with the
		///                              greatest priority (weight), <b>false</b> otherwise </param>
		/// <param name="onlyItems">     if <b>true</b> then returns a collection of registered items otherwise a collection
		///                              of <c>RegistryPair</c> instances </param>
		/// 
		/// <returns> a collection of suitable registry objects </returns>
		internal static ICollection getItemsByPriority(ArrayList registryList, Object[] inputValues, IValueComparator[] comparators, int maxValue, bool greatestPriority, bool onlyItems)
		{
			// No input values means no lookup at all: null is returned, not an empty collection.
			if(inputValues == null || inputValues.Length == 0)
			{
				return null;
			}
			if(comparators == null)
			{
				comparators = myEmptyComparatorArray;
			}
			LinkedHashtable resTable = new LinkedHashtable();
			double globalMaxWeight = 0.0;
			int regSize = registryList.Count;
			double curWeight;
			foreach(RegistryPair curRegPair in registryList)
			{
				//  check for registry priority
				Object[] regValues = curRegPair.RegistryValues;
				curWeight = 0.0;
				// A pair with no keys gets weight 1 only when it is the sole registration; with
				// other registrations present it is scored through the comparators like any other.
				if(regSize == 1 && regValues.Length == 0)
				{
					//  default registry
					curWeight = 1.0;
				} else
				{
					for(int i = 0; i < comparators.Length; i++)
					{
						Object regValue = (regValues.Length > i) ? regValues[ i ] : null;
						Object inputValue = (inputValues.Length > i) ? inputValues[ i ] : null;
						// A comparator result of 0 means no match at this position, and the whole
						// pair is rejected rather than scored partially.
						int compRes = comparators[ i ].compare(regValue, inputValue);
						if(compRes == 0)
						{
							curWeight = 0.0;
							break;
						}
						// Positional weighting: position i is worth (maxValue + 1)^(count - i), so
						// a better match on an earlier key always outweighs any match on later
						// keys, as long as comparators never return more than maxValue.
						curWeight += compRes * Math.Pow(maxValue + 1, comparators.Length - i);
					}
				}
				// Covers both rejected pairs and the case of zero comparators, where the loop adds
				// nothing.
				if(curWeight <= 0)
				{
					continue;
				}
				Object item = null;
				if(onlyItems)
				{
					item = curRegPair.RegistryItem;
				} else
				{
					// A new wrapper is built per pair, so in pair mode every result is a distinct
					// object and duplicates never merge in the table.
					item = new RegistryPairExt(curRegPair);
					((RegistryPairExt) item).setWeight(curWeight);
				}
				if(!greatestPriority)
				{
					if(!resTable.ContainsKey(item))
					{
						resTable.Add(item, (double) curWeight);
					} else
					{
						// In item mode the same item registered under several keys keeps its
						// highest weight. The old weight is truncated to int before comparing, so
						// a fractional gain can still replace it.
						int oldWeight = (int) (double) resTable[ item ];
						if(curWeight > oldWeight)
						{
							resTable[ item ] = curWeight;
						}
					}
				} else
				{
					//  check for global weight - result list should
					//  contains all elements with same maximum weight
					if(curWeight > globalMaxWeight)
					{
						// A strictly heavier match discards everything collected so far; ties are
						// appended, giving all items that share the top weight.
						globalMaxWeight = curWeight;
						resTable.Clear();
						resTable.Add(item, null);
					} else if(curWeight == globalMaxWeight && !resTable.ContainsKey(item))
					{
						resTable.Add(item, null);
					}
				}
			} //  end for-each

			ICollection regObjects = null;
			//  if only  greatest priotity items are requested then return immediately
			if(greatestPriority)
			{
				// The greatest-priority result has no sort; order is that of the linked table,
				// which is the registration order among the tied items.
				regObjects = resTable.Keys;
			} else
			{
				regObjects = sortRegObjectsByWeight(resTable);
			}
			// Comparators are reset only after the full scan, once per input value, so per-lookup
			// state stays in place for every registered pair.
			resetComparators(comparators, inputValues);
			return regObjects;
		} //---------------------------------------------------------------------

		/// <summary>
		/// Finds in the given list registered object suitable to the given input values with the greatest priority (weight).
		/// </summary>
		/// 
		/// <param name="registryList"> list of registered objects </param>
		/// <param name="inputValues">  an array of <c>Object</c> instances </param>
		/// <param name="comparators">  an array of <c>IValueComparator</c> instances </param>
		/// <param name="maxValue">     an int value representing the maximum value of all specified comparators </param>
		/// <param name="onlyItem">     if <b>true</b> then method will returns the registered item
		///                             otherwise a <c>RegistryPair</c> instance </param>
		///                  
		/// <returns> a registered object</returns>
		internal static Object getItemByPriority(ArrayList registryList, Object[] inputValues, IValueComparator[] comparators, int maxValue, bool onlyItem)
		{
			if(inputValues == null || inputValues.Length == 0)
			{
				return null;
			}
			if(comparators == null)
			{
				comparators = myEmptyComparatorArray;
			}

			// Only the first pair reaching the top weight is kept, because later ties fail the
			// strict greater-than test.
			Object regOject = null;
			double globalMaxWeight = 0.0;
			double curWeight = 0.0;
			int regSize = registryList.Count;
			foreach(RegistryPair curRegPair in registryList)
			{
				//  check for priority
				Object[] regValues = curRegPair.RegistryValues;
				curWeight = 0.0;
				if(regSize == 1 && regValues.Length == 0)
				{
					//  default registry
					curWeight = 1.0;
				} else
				{
					for(int i = 0; i < comparators.Length; i++)
					{
						Object regValue = (regValues.Length > i) ? regValues[ i ] : null;
						Object inputValue = (inputValues.Length > i) ? inputValues[ i ] : null;
						int compRes = comparators[ i ].compare(regValue, inputValue);
						if(compRes == 0)
						{
							curWeight = 0.0;
							break;
						}
						curWeight += compRes * Math.Pow(maxValue + 1, comparators.Length - i);
					}
				}
				if(curWeight <= 0)
				{
					continue;
				}

				//  check for global weight.
				if(curWeight > globalMaxWeight)
				{
					if(onlyItem)
					{
						regOject = curRegPair.RegistryItem;
					} else
					{
						regOject = new RegistryPairExt(curRegPair);
						((RegistryPairExt) regOject).setWeight(curWeight);
					}
					globalMaxWeight = curWeight;
				}
			} //  end for-each

			resetComparators(comparators, inputValues);
			return regOject;
		} //---------------------------------------------------------------------

		/// <summary>
		/// Sorts registry objects by their weight, greatest first.
		/// </summary>
		private static ICollection sortRegObjectsByWeight(LinkedHashtable resTable)
		{
			// The result is a copy, so it no longer depends on the table after sorting.
			ArrayList result = new ArrayList(resTable.Keys);
			SortUtility.StableSort(result, new WeightComparer(resTable));
			return result;
		} //---------------------------------------------------------------------

		/// <summary>
		/// Each reset failure is traced and skipped, so one failing comparator does not stop the
		/// others or the lookup.
		/// </summary>
		private static void resetComparators(IValueComparator[] comparators, Object[] inputValues)
		{
			for(int i = 0; i < comparators.Length; i++)
			{
				try
				{
					Object inputValue = (inputValues.Length > i) ? inputValues[ i ] : null;
					// Positions without an input value are not reset.
					if(inputValue != null)
					{
						comparators[ i ].reset(inputValue);
					}
				} catch(Exception ex)
				{
					DebugMonitor.TraceException("RegistratorUtil.resetComparators() FAILED", ex);
				}
			}
		} //---------------------------------------------------------------------

		#endregion
	}
} //-------------------------------------------------------------------------
