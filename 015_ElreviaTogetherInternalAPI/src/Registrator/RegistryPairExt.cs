namespace Elrevia.Together.InternalAPI.Registrator
{
	/// <summary>
	/// Class <c>RegistryPairExt</c> is used to supply an instance of <c>RegistryPair</c> with a weight value.
	/// </summary>
	///
	/// <seealso cref="Elrevia.Together.InternalAPI.Registrator.RegistryPair"/>
	public class RegistryPairExt : RegistryPair
	{
		#region Fields

		/// <summary>
		/// Stays 0 until setWeight is called by the lookup that created this wrapper.
		/// </summary>
		private double myWeight;

		#endregion

		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		///
		/// <param name="pair"> a <c>RegistryPair</c> instance </param>
		internal RegistryPairExt(RegistryPair pair) : base(pair.RegistryValues, pair.RegistryItem)
		{
		} //---------------------------------------------------------------------

		#endregion

		#region Mutators

		internal void setWeight(double weight)
		{
			myWeight = weight;
		} //---------------------------------------------------------------------

		#endregion

		#region Accessors

		/// <summary>
		/// Returns the weight of this identity pair.
		/// </summary>
		public override double getWeight()
		{
			return myWeight;
		} //---------------------------------------------------------------------

		/// <summary>
		/// Returns the registry item as a string : (value1, value2, ..., valueN) w=%d.
		/// </summary>
		public override string getValuesAsString()
		{
			// Appends the weight to the key list, for example "a, b  w=48".
			return base.getValuesAsString() + "  w=" + myWeight;
		} //---------------------------------------------------------------------

		#endregion
	}
} //-------------------------------------------------------------------------
