/*
 * Declares a delegate type that checks field data and returns a bool verdict.
 */
using System.Windows.Forms;

namespace ClassBrowser.impl.actionsimpl {
	internal delegate bool FieldValidator(ClassBrowser.impl.actionsimpl.dialogs.AddFieldData dp);
}
