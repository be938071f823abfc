namespace Elrevia.Together.OpenAPI3.Properties.Wizard
{
	/// <summary>
	/// Names of the model properties that the member wizards and in-place editors set.
	/// </summary>
	public class Strings
	{
		public const string PROP_ALIAS = "Alias";
		public const string PROP_CONST = "$Const";
		public const string PROP_INITIAL_VALUE = "$InitialValue";
		public const string PROP_NAME = "$name";
		public const string PROP_NEW = "@New";
		public const string PROP_STATIC = "@Static";
		public const string PROP_STEREOTYPE = "@stereotype";
		public const string PROP_TYPE_NAME = "$typeName";
		public const string PROP_VISIBILITY = "@visibility";
	}

	/// <summary>
	/// The property access wizard; its property names are the wizards' own.
	/// </summary>
	public class PropertyAccessWizard
	{
		public class Strings : Wizard.Strings
		{
		}
	}
}
