/*
 * Binds a WinForms check box to a boolean setting held elsewhere. The get delegate seeds the box,
 * and each later toggle is pushed back through the set delegate. An optional third delegate
 * decides whether the box is enabled each time CheckEnabled is called.
 */
using System;
using System.Windows.Forms;

namespace Elrevia.Together.Refactoring.Manager.Sfu
{
    public class Option
    {
        private GetDelegate getDelegate;
        private SetDelegate setDelegate;
        private EnabledDelegate enabledDelegate;
        private CheckBox checkBox;
        public Option(CheckBox checkBox, GetDelegate getDelegate, SetDelegate setDelegate, EnabledDelegate enabledDelegate)
        {
            this.getDelegate = getDelegate;
            this.setDelegate = setDelegate;
            this.enabledDelegate = enabledDelegate;
            this.checkBox = checkBox;
            // Checked is seeded before the handler is attached, so this first assignment does not
            // call the set delegate.
            checkBox.Checked = getDelegate();
            checkBox.CheckedChanged += new EventHandler(checkBox_CheckedChanged);
        }
        public CheckBox CheckBox
        {
            get
            {
                return checkBox;
            }
        }
        public void CheckEnabled()
        {
            // A null enabled delegate leaves the box always enabled.
            checkBox.Enabled = enabledDelegate == null || enabledDelegate();
        }
        
        private void checkBox_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                setDelegate(checkBox.Checked);
            }
            catch (Exception exc)
            {
                com.elrevia.refactoring.api.Logger.getLogger().severe(new Exception("checkBox_CheckedChanged", exc));
            }
        }
        public delegate bool GetDelegate();
        public delegate void SetDelegate(bool value);
        public delegate bool EnabledDelegate();
    }
}
