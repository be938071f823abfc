/*
 * Declares a delegate type that checks operation data and returns a bool verdict.
 */
using System.Windows.Forms;

namespace ClassBrowser.impl.actionsimpl {
	internal delegate bool OperationValidator(ClassBrowser.impl.actionsimpl.dialogs.AddOperationData dp);
}
