using System.Windows.Forms;

namespace Elrevia.Together.Sdr.Gsd.Ui {
    /// <summary>
    /// The expert's grid; it tells its check columns whether an edit comes from a mouse press.
    /// </summary>
    internal class GSDataGrid : DataGrid {
        private bool myWhileMouseDown;

        internal bool WhileMouseDown {
            get { return myWhileMouseDown; }
        }

        protected override void OnMouseDown(MouseEventArgs e) {
            myWhileMouseDown = true;
            try {
                base.OnMouseDown(e);
            } finally {
                myWhileMouseDown = false;
            }
        }
    }
}
