namespace Elrevia.Together.OpenAPI3.Model.Utils.Enums
{
    using Elrevia.Together.OpenAPI3.Model.Elements;
    using Elrevia.Together.OpenAPI3.Model.Enums;
    using System.Collections;

    /// <summary>
    /// Base for enumerations that read their sources one element ahead. The collection-style
    /// members always throw, so callers may only walk these forward.
    /// </summary>
    internal abstract class StubPropertyEnumerationAdapter : PropertyEnumeration
	{
		#region Stubs
		/// <summary>
		/// Until this method returns <code>false</code> next element will never return null
		/// </summary>
		/// <returns><code>true</code> if next element will return non <code>null</code> element</returns>
		public abstract bool hasMoreElements();

		public abstract object nextElement();

		public abstract Property next();

		public abstract void Reset();

		public int getCount()
		{
			// Counting would use up a one-pass source, so it is refused.
			throw new System.Exception("Do not count enumerations");
		}

		/// <summary>
		/// Enumeration does not complies with this methods which are for collections
		/// </summary>
		/// <param name="index">should be ignored</param>
		/// <returns>throws Exception</returns>
		/// <date>12/19/2003</date>
		public object getElementAt (int index)
		{
			throw new System.Exception("Do not access enumerations randomly");
		}

		/// <summary>
		/// This is Enumeration, not a Collection
		/// </summary>
		/// <param name="objElement">should be ignored</param>
		/// <returns>none - throws exception</returns>
		/// <date>12/19/2003</date>
		public bool hasElement (object objElement)
		{
			throw new System.Exception("This is Enumeration, not a Collection");
		}

		/// <summary>
		/// This is Enumeration, not a Collection
		/// </summary>
		/// <param name="objElement">should be ignored</param>
		/// <returns>none - throwsexception </returns>
		/// <date>12/19/2003</date>
		public int IndexOf (object objElement)
		{
			throw new System.Exception("This is Enumeration, not a Collection");
		}

		/// <summary>
		/// This is Enumeration, not a Collection
		/// </summary>
		/// <value> none - throws exception</value>
		/// <date>12/19/2003</date>
		public ICollection Collection => throw new System.Exception("This is Enumeration, not a Collection");

#endregion
	}
}
