/*
 * Declares a delegate type that checks property data and returns a bool verdict.
 */
using System.Windows.Forms;
namespace ClassBrowser.impl.actionsimpl {
	internal delegate bool PropertyValidator(ClassBrowser.impl.actionsimpl.dialogs.AddPropertyData dp);
}
