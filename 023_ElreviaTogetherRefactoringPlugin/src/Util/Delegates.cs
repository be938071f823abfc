namespace Elrevia.Together.Refactoring.Plugins.UI.Util
{
	/// <summary>
	/// Called after a bound control has written its value back.
	/// </summary>
	internal delegate void ChangesNotifier();

	internal delegate bool BooleanGetter();
	internal delegate void BooleanSetter(bool value);

	internal delegate string StringGetter();
	internal delegate void StringSetter(string value);
}
