namespace Elrevia.Together.DiagramInteraction.Util
{
	/// <summary>
	/// Names of the element properties the interaction actions read and write.
	/// </summary>
	public static class PropertyConstants
	{
		/// <summary>The signature of the operation a message calls.</summary>
		public const string OPERATION = "@Operation";
		public const string VISIBILITY = "@visibility";
		public const string LANGUAGE = "$language";
	}
}
