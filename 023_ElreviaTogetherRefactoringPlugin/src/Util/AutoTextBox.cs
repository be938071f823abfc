/*
 * Text box bound to a getter, a setter and a change notifier. Its text is read once at
 * construction, and each later change goes to the setter and then to the notifier. A null callback
 * is skipped.
 */
using System;
using System.Windows.Forms;

namespace Elrevia.Together.Refactoring.Plugins.UI.Util
{
	internal class AutoTextBox : TextBox
	{
		private StringGetter Getter;
        private StringSetter Setter;
        private ChangesNotifier Notifier;
        public AutoTextBox(StringGetter Getter, StringSetter Setter, ChangesNotifier Notifier) {
            init(Getter, Setter, Notifier);
        }
        private void init(StringGetter Getter, StringSetter Setter, ChangesNotifier Notifier) {
            this.Getter = Getter;
            this.Setter = Setter;
            this.Notifier = Notifier;
            // The getter is read before the handler is attached, so loading the initial text calls
            // neither the setter nor the notifier.
            if(Getter != null) {
                Text = Getter();
            }
            TextChanged += new EventHandler(AutoTextBox_TextChanged);
        }
        /// <summary>
        /// This runs on every text change, so the setter and notifier fire once per edit,
        /// keystrokes included.
        /// </summary>
        private void AutoTextBox_TextChanged(object sender, EventArgs e) {            
            if(Setter != null) {
                Setter(this.Text);
            }
            if(Notifier != null) {
                Notifier();
            }
        }
	}
}
