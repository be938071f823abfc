namespace Elrevia.Together.OpenAPI3.Model.Utils.Enums
{
    using Elrevia.Together.OpenAPI3.Model.Elements;
    using Elrevia.Together.OpenAPI3.Model.Enums;

    /// <summary>
    /// merges 2 or more property enumerations into one using following algorithm.
    /// First of all items from the main enumeration are iterated,
    /// if no such item found, pre and post enumerations will be processed
    /// in order to there final item order.
    /// </summary>
    /// <date>12/9/2003</date>
    public abstract class PropertyEnumerationMerger
	{
		/// <summary>
		/// Protected abstract constructor
		/// </summary>
		protected PropertyEnumerationMerger()
		{}

		/// <summary>
		/// Constructs a new merged instance of PropertyEnumeration. All
		/// enumerator will be merged in the passed order.
		/// </summary>
		/// <param name="enums">the enumerations to be merged in order</param>
		/// <returns>a new instance of PropertyEnumeration </returns>
		public static PropertyEnumeration createMerged (PropertyEnumeration[] enums)
		{
			// The result is read through the same sequence as the array: pre-read, one element
			// ahead.
			return new MergedPropertyEnumeration(enums);
		}

		/// <summary>
		/// Constructs a new merged instance of PropertyEnumeration.
		/// The main enumeration will be enumerated. The objects from the pre or
		/// post enumerations will be inserted at head and tile accordingly.
		/// So there will not be any properties in one enumerations with name equals
		/// to the name of any property in another enumeration. This can be treated
		/// as a shorthand for
		/// <br>
		/// <code>
		/// createMerged(new PropertyEnumeration [] {pre, main, post});
		/// </code>
		/// </summary>
		/// <param name="pre">the enumerations to be merged at first in order</param>
		/// <param name="main">the main enumerations</param>
		/// <param name="post">the enumerations to be merged at last in order</param>
		/// <returns>a new instance of PropertyEnumeration</returns>
		public static PropertyEnumeration createMergedByOrder (PropertyEnumeration pre, 
			PropertyEnumeration main, PropertyEnumeration post)
		{
			// Unlike createMerged, names already seen in pre are skipped in main and post. Any of
			// the three being null makes Reset throw.
			return new MergedByOrderPropertyEnumeration(pre, main, post);
		}
	}
}
