namespace com.tormera.util.logging
{
	/// <summary>
	/// Log levels by name; DEBUG is the engine's most detailed level.
	/// </summary>
	public struct LogLevel
	{
		public const int DEBUG = com.tormera.modules.impl.nlayout.LoggerConstants.INFO;
	}
}
