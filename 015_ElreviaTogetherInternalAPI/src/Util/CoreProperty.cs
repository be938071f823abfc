namespace Elrevia.Together.InternalAPI.Util
{
	/// <summary>
	/// Names of the core properties every model element answers itself, without a property
	/// performer: its metaclass, read-only state, language, root namespace and registration class.
	/// </summary>
	public sealed class CoreProperty
	{
		public const string METACLASS = "$metaclass";
		public const string READONLY = "$ReadOnly";
		public const string LANGUAGE = "$language";
		public const string ROOT_NAMESPACE = "$rootNamespace";
		public const string REGISTRATION_CLASS = "$registrationClass";

		private CoreProperty()
		{
		}
	}
}
