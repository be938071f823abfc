/*
 * Check box bound to a getter, a setter and a change notifier. Its state is read once at
 * construction, and each later toggle goes to the setter and then to the notifier. A null callback
 * is skipped.
 */
using System;
using System.Windows.Forms;

namespace Elrevia.Together.Refactoring.Plugins.UI.Util
{
	internal class AutoCheckBox : CheckBox
	{
		private BooleanGetter Getter;
        private BooleanSetter Setter;
        private ChangesNotifier Notifier;

		public AutoCheckBox(BooleanGetter Getter, BooleanSetter Setter, ChangesNotifier Notifier) {
            init(Getter, Setter, Notifier);
        }
        private void init(BooleanGetter Getter, BooleanSetter Setter, ChangesNotifier Notifier) {
            this.Getter = Getter;
            this.Setter = Setter;
            this.Notifier = Notifier;
            // The getter is read before the handler is attached, so loading the initial state
            // calls neither the setter nor the notifier.
            if(Getter != null) {
                Checked = Getter();
            }
            CheckedChanged += new EventHandler(AutoCheckBox_CheckedChanged);
        }
        /// <summary>
        /// The setter runs before the notifier, so a notifier that validates sees the new value
        /// already stored.
        /// </summary>
        private void AutoCheckBox_CheckedChanged(object sender, EventArgs e) {
            if(Setter != null) {
                Setter(Checked);
            }
            if(Notifier != null) {
                Notifier();
            }
        }
	}
}
