namespace Elrevia.Together.LanguageSupport.Delphi
{
	/// <summary>
	/// Registration classes of the Delphi model elements.
	/// </summary>
	public static class DelphiConstants
	{
		public const string CLASSHELPER = "rc:ClassHelper";
		public const string CLASSOF = "rc:ClassOf";
		public const string INTERFACE = "rc:Interface";
		public const string MODULE = "rc:Module";
		public const string PROPERTY = "rc:Property";
	}
}
