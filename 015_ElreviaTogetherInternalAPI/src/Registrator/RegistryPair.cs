#region Using directives

using System;
using System.Text;

#endregion

namespace Elrevia.Together.InternalAPI.Registrator
{
	/// <summary>
	/// Class <c>RegistryPair</c> contains an array os <c>Object</c> instances (registry values) and
	/// a <c>Object</c> instance (registry item). It's usefull when registering on the basis
	/// of a set of keys.
	/// </summary>
	public class RegistryPair
	{
		#region Fields

		private Object[] myRegValues;

		private Object myRegItem;

		#endregion

		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		///
		/// <param name="regValues"> an array of <c>Object</c> instances </param>
		/// <param name="regItem"> an <c>Object</c> instance </param>
		internal RegistryPair(Object[] regValues, Object regItem)
		{
			// The key array is stored as passed, not copied; changing it after registration
			// changes how the pair matches.
			myRegValues = regValues;
			myRegItem = regItem;
		} //---------------------------------------------------------------------

		#endregion

		#region Accessors

		/// <summary>
		/// Registry items.
		/// </summary>
		public Object[] RegistryValues
		{
			get
			{
				return myRegValues;
			}
		} //---------------------------------------------------------------------

		/// <summary>
		/// Registry item.
		/// </summary>
		public Object RegistryItem
		{
			get
			{
				return myRegItem;
			}
		} //---------------------------------------------------------------------

		#endregion

		#region operations

		/// <summary>
		/// Returns the regitry item as a string : (value1, value2, ..., valueN).
		/// </summary>
		public virtual string getValuesAsString()
		{
			StringBuilder sb = new StringBuilder();
			// Produces values joined by ", " with null shown as "null"; an empty key array gives
			// an empty string.
			for(int i = 0; i < myRegValues.Length; i++)
			{
				object value = myRegValues[ i ];
				sb.Append(value != null ? value.ToString() : "null");
				if(i < myRegValues.Length - 1)
				{
					sb.Append(", ");
				}
			}
			return sb.ToString();
		} //---------------------------------------------------------------------
		#endregion

		#region Extensions

		/// <summary>
		/// Plain pairs have no weight and report 0; only RegistryPairExt instances built by lookups
		/// carry one.
		/// </summary>
		public virtual double getWeight()
		{
			return 0;
		} //---------------------------------------------------------------------

		#endregion
	}
}
