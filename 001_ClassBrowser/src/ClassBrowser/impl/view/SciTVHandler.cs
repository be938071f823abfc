/*
 * Declares a parameterless delegate type that returns a SciElement on each call.
 */
namespace ClassBrowser.impl.view {
	internal delegate Elrevia.SCI.SciElement SelectionAccessor();
}
