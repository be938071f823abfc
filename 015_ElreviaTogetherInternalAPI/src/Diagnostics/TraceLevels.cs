namespace Elrevia.Together.InternalAPI.Diagnostics
{
	/// <summary>
	/// Named importance levels for <see cref="Log.Trace(int, string, string, object, string)"/>:
	/// 5 information, 70 logic error, 90 host error.
	/// </summary>
	public sealed class Severity
	{
		public const int Warning = 70;
		public const int Error = 90;
	}

	public sealed class GlobalLogTraceLevel
	{
		public const int Information = 5;
	}
}
