namespace Elrevia.Together.ModelPerformers.Properties
{
	/// <summary> Class with property constants (config properties).</summary>
	internal struct ConfigConstants
	{
		/// <summary>
		/// The trailing dot means a suffix is appended to form the full key.
		/// </summary>
		public const string NAMESPACE_FOLDER_PREFIX = "namespaceFolder.";
	}
}
