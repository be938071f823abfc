#region Using directives

using com.tormera.modules.nlayout.adjustment;
using com.tormera.modules.nlayout.algorithm;
using com.tormera.modules.nlayout.events;
using com.tormera.modules.nlayout.graph;
using ArrayList = System.Collections.ArrayList;
using IList = System.Collections.IList;
using System;

#endregion

namespace com.tormera.modules.nlayout.geometry
{
    /// <summary> Interface Sorter declares aggregate set of methods for basic algorithm of sorting analysis.
    /// </summary>
    public interface Sorter
    {
        /// <summary> Performe sorting by one key and Straight Insertion algorithm.
        /// 
        /// </summary>
        /// <param name="array">storage : such it is.
        /// </param>
        void sort(int[] array);

        /// <summary> Performes sorting by specified array of keys using Straight Insertion algorithm.
        /// 
        /// </summary>
        /// <param name="objectsToSort">storage : such it is.
        /// </param>
        /// <param name="keys">integer keys array to be sorted.
        /// </param>
        /// <param name="direction">sorting direction DECREASING_DIRECTION or INCREASING_DIRECTION.
        /// </param>
        /// <returns> sorted list of objects.
        /// </returns>
        ArrayList sort(IList objectsToSort, int[] keys, bool direction);

        /// <summary> Performes sorting by specified array of keys using Straight Insertion algorithm.
        /// 
        /// </summary>
        /// <param name="objectsToSort">objects to be sorted.
        /// </param>
        /// <param name="keys">integer keys array to be sorted.
        /// </param>
        /// <returns> indeces of sortedd elements.
        /// </returns>
        int[] sort(System.Object[] objectsToSort, int[] keys);

        /// <summary> Search storage content to determine all values are made of.
        /// 
        /// </summary>
        /// <param name="toBeSearchThrough">Storage to be searched through.
        /// </param>
        /// <param name="value">Default value to be searched for.
        /// </param>
        /// <returns> number of entries of default values, -1 in case of one of default values no from all possibles was
        /// be found or all elements are of default values.
        /// </returns>
        int linearSearch(sbyte[] toBeSearchThrough, sbyte value);

        /// <summary> Fills array with given value.
        /// 
        /// </summary>
        /// <param name="array">values array to be filled with.
        /// </param>
        /// <param name="value">value to be set into array.
        /// </param>
        void fill(int[] array, int value);
    }

    /// <summary>
    /// Pass these as the direction argument of sort; true means decreasing order.
    /// </summary>
    public struct SorterConstants
    {
        public const bool DECREASING_DIRECTION = true;
        public const bool INCREASING_DIRECTION = false;
    }
}
