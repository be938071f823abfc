using System.Windows.Forms;

using com.elrevia.refactoring.api;

namespace Elrevia.Together.Refactoring.Manager.Preview {
    /// <summary>
    /// This class needed to catch ToolBarButton.Click event.
    /// In IDE Preview part we have to know about first click.
    /// </summary>
    internal class MyToolBar : ToolBar {

        /// <summary>
        /// Raises the owning toolbar's ButtonClick for a programmatic click; a button not hosted in
        /// a MyToolBar is ignored.
        /// </summary>
        private static void MyButtonClick(MyToolBarButton tbb) {
            MyToolBar tb = tbb.Parent as MyToolBar;
            if( tb != null ) {
                tb.OnButtonClick(new ToolBarButtonClickEventArgs(tbb));
            }
        }

        /// <summary>
        /// This class needed becouse In Preview Part we need information about clicked button.
        /// </summary>
        internal class MyToolBarButton : ToolBarButton, IButtonControl {
            /// <summary>
            /// Always reports OK; assignments are discarded.
            /// </summary>
            DialogResult IButtonControl.DialogResult {
                get {
                    return DialogResult.OK;
                }
                set {
                }
            }

            void IButtonControl.NotifyDefault( bool value ) {
            }

            /// <summary>
            /// Routes PerformClick through the toolbar so the same ButtonClick handlers fire as for
            /// a mouse click.
            /// </summary>
            void IButtonControl.PerformClick() {
                MyButtonClick(this);
            }
        }
    }
}
