/*
 * Shows a tree node's ToolTipText in a borderless popup laid over the node under the mouse in a
 * host TreeView. The constructor hooks the host tree's mouse, key and focus events. Those handlers
 * never show or hide the popup themselves: they call plzInvoke or plzHide, which arm one shared 40
 * ms timer with a pending TimerAction, and timer_Tick carries that action out. showTooltip reads
 * the last mouse position from where, places and sizes the popup over that node, and records
 * currentTreeNode so that staying on the same node does nothing. WndProc keeps the popup from
 * taking activation or focus, and resends mouse-button messages to the tree at the matching point
 * so clicks reach the node underneath.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace ClassBrowser.impl.view {
    public class ClassTreeTooltip: Control {
        /// <summary>
        /// Takes the host tree's font so the popup text is measured and drawn like the node labels.
        /// Opaque together with AllPaintingInWmPaint means the Paint handler must cover the whole
        /// client area, which it does by filling the background first.
        /// </summary>
        public ClassTreeTooltip(TreeView tv) {
            timer = new System.Windows.Forms.Timer();
            this.timer.Tick += new System.EventHandler(timer_Tick);
            hostTree = tv;
            hostTree.MouseMove += new MouseEventHandler(hostTree_MouseMove);
            hostTree.MouseLeave += new EventHandler(hostTree_MouseLeave);
            hostTree.MouseWheel += new MouseEventHandler(hostTree_MouseWheel);
            hostTree.KeyDown += new KeyEventHandler(hostTree_KeyDown);
            hostTree.LostFocus += new EventHandler(hostTree_LostFocus);
            this.Font = hostTree.Font;
            this.Paint += new PaintEventHandler(GoodTooltip_Paint);
            this.SetStyle(ControlStyles.UserPaint |    ControlStyles.Opaque |    ControlStyles.AllPaintingInWmPaint, true);
            this.MouseLeave += new EventHandler(GoodTooltip_MouseLeave);
            this.MouseDown += new MouseEventHandler(GoodTooltip_MouseDown);
            this.DoubleBuffered = true;
        }
        /// <summary>
        /// TH_CHILL means nothing is pending; TH_HIDE and TH_REINVOKE name what the next timer tick
        /// will do.
        /// </summary>
        private enum TimerAction {TH_CHILL, TH_HIDE, TH_REINVOKE};
        public bool Active {
            get {return active;}
            // Any change schedules a refresh, and showTooltip keeps the popup hidden while Active
            // is false.
            set {
                this.active = value;
                plzInvoke();
            }
        }
        private bool active;
        /// <summary>
        /// Last mouse position in host-tree client coordinates, read when the timer fires rather
        /// than when the mouse moves.
        /// </summary>
        private Point where;

        private void GoodTooltip_Paint(object sender, System.Windows.Forms.PaintEventArgs e) {
            Brush backgr = new SolidBrush(SystemColors.Info);
            Brush textBrush = new SolidBrush(SystemColors.InfoText);
            Pen borderPen = new Pen(SystemColors.InfoText);

            // The border rectangle is one pixel smaller because DrawRectangle puts its right and
            // bottom edges at x+width and y+height; a 100x20 popup gets a border running from
            // (0,0) to (99,19).
            Rectangle borderRect = new Rectangle(0, 0, this.Size.Width - 1, this.Size.Height - 1);
            Rectangle backgrRect = new Rectangle(0, 0, this.Size.Width, this.Size.Height);
            e.Graphics.FillRectangle(backgr, backgrRect);
            e.Graphics.DrawString(this.text, this.Font, textBrush, new PointF(1, 1));
            e.Graphics.DrawRectangle(borderPen, borderRect);
        }
        protected override CreateParams CreateParams {
            get {
                CreateParams cp = base.CreateParams;
                // Style is replaced rather than combined, which turns the control into a top-level
                // popup instead of a child window. The tool-window and topmost extended styles
                // keep it above other windows.
                cp.Style = unchecked((int)0x80000000);		// WS_POPUP
                cp.Style |= 0x04000000;		// WS_CLIPSIBLINGS
                cp.ClassStyle |= 0x00020000;		// CS_DROPSHADOW
                cp.ExStyle = 0x00000080 | 0x00000008;		// WS_EX_TOOLWINDOW | WS_EX_TOPMOST
                return cp;
            }
        }
        protected override void WndProc(ref Message m) {
            switch (m.Msg) {
                // For WM_SETFOCUS, WParam is the window that just lost focus; handing focus
                // straight back to it keeps the keyboard on the tree while the popup is visible.
                case WM_SETFOCUS: {
                        ClassTreeTooltip.Win32.SetFocus(new HandleRef(new Object(), m.WParam));
                        m.Result = IntPtr.Zero;
                        break;
                    }
                // Clicking the popup must not activate it, so the window holding the tree keeps
                // activation.
                case WM_MOUSEACTIVATE: {
                        m.Result = (IntPtr)MA_NOACTIVATE;
                        break;
                    }
                // Records whether the application is active; showTooltip hides the popup while it
                // is not.
                case WM_ACTIVATEAPP: {
                        this.appActive = m.WParam != IntPtr.Zero;
                        base.WndProc(ref m);
                        break;
                    }

                // A click on the popup is meant for the node beneath it, so the popup hides and
                // the message is resent to the tree with its point moved from popup to tree client
                // coordinates. Example: a click at popup (5,3), with the popup at screen (300,150)
                // and the tree's client origin at screen (250,100), becomes screen (305,153), then
                // tree (55,53), packed as (53 << 16) | 55.
                case WM_LBUTTONDOWN:
                case WM_LBUTTONUP:
                case WM_LBUTTONDBLCLK:
                case WM_RBUTTONDOWN:
                case WM_RBUTTONUP:
                case WM_RBUTTONDBLCLK:
                case WM_MBUTTONDOWN:
                case WM_MBUTTONUP:
                case WM_MBUTTONDBLCLK: {
                        this.hideTooltip();
                        Object _ = new Object();
                        int x = (int)m.LParam & 0xFFFF;
                        int y = (int)m.LParam >> 16;
                        Point p = this.PointToScreen(new Point(x,y));
                        Point p2 = hostTree.PointToClient(p);
                        IntPtr lp = (IntPtr)( (p2.Y << 16) | p2.X);
                        ClassTreeTooltip.Win32.SendMessage(new HandleRef(_, hostTree.Handle), m.Msg, m.WParam, lp);
                        m.Result = IntPtr.Zero;
                        break;
                    }
                default: {
                        base.WndProc(ref m);
                        break;
                    }
            }
        }
        private TreeView hostTree;

        private System.Windows.Forms.Timer timer;
        private TimerAction timerAction;

        /// <summary>
        /// Stopping before acting makes each scheduled action fire once. Resetting to TH_CHILL
        /// afterwards lets plzInvoke and plzHide arm the timer again.
        /// </summary>
        private void timer_Tick(object sender, System.EventArgs e) {
            switch (timerAction) {
                case TimerAction.TH_HIDE: {
                        this.timer.Stop();
                        hideTooltip();
                        break;}
                case TimerAction.TH_REINVOKE: {
                        this.timer.Stop();
                        showTooltip();
                        break;}
                default: {
                        this.timer.Stop();
                        break;}
            }
            timerAction = TimerAction.TH_CHILL;
        }
        /// <summary>
        /// Keys and the wheel can scroll the tree. Forgetting currentTreeNode makes the next
        /// showTooltip reposition the popup even over the same node.
        /// </summary>
        private void hostTree_KeyDown(object sender, KeyEventArgs e) {
            currentTreeNode = null;
            plzInvoke();
        }
        private void hostTree_MouseWheel(object sender, MouseEventArgs e) {
            currentTreeNode = null;
            plzInvoke();
        }
        private void GoodTooltip_MouseDown(object sender, MouseEventArgs e) {
            hideTooltip();
        }
        private void hostTree_LostFocus(object sender, System.EventArgs e) {
            plzHide();
        }
        /// <summary>
        /// Inside the inset tree area a refresh is scheduled for the new position; near or beyond
        /// the edge a hide is scheduled.
        /// </summary>
        private void hostTree_MouseMove(object sender, MouseEventArgs e) {
            where = e.Location;
            if (cursorInControlArea()){
                plzInvoke();
            } else {
                plzHide();
            }
        }
        /// <summary>
        /// The tree reports MouseLeave when the pointer moves onto the popup lying over it, so the
        /// popup is hidden only if the pointer has really left the tree's area.
        /// </summary>
        private void hostTree_MouseLeave(object sender, System.EventArgs e) {
            if (!cursorInControlArea()) {
                currentTreeNode = null;
                plzHide();
            }
        }
        /// <summary>
        /// Moving from the popup back onto the tree keeps it; only leaving the tree's area hides
        /// it.
        /// </summary>
        private void GoodTooltip_MouseLeave(object sender, System.EventArgs e) {
            if (!cursorInControlArea()) {
                currentTreeNode = null;
                plzHide();
            }
        }
        /// <summary>
        /// Tests in screen coordinates so the result is the same whether the pointer is over the
        /// tree or over the popup. The client rectangle is shrunk by 2 pixels per side: a 200x300
        /// client at screen (10,20) tests a 196x296 area starting at (12,22).
        /// </summary>
        private bool cursorInControlArea() {
            Rectangle bounds = hostTree.RectangleToScreen(hostTree.ClientRectangle);
            bounds.Inflate(-2, -2);
            return bounds.Contains(Control.MousePosition);
        }
        /// <summary>
        /// Never restarts the timer while an invoke or hide is pending. A burst of mouse moves
        /// therefore yields one showTooltip per 40 ms tick, using the latest where, and an invoke
        /// cannot override a pending hide.
        /// </summary>
        private void plzInvoke() {
            if (timerAction != TimerAction.TH_REINVOKE && timerAction!=TimerAction.TH_HIDE) {
                this.timer.Stop();
                timerAction = TimerAction.TH_REINVOKE;
                this.timer.Interval = 40;
                timer.Start();
            }
        }
        /// <summary>
        /// A hide replaces a pending invoke by restarting the timer with TH_HIDE; a second hide
        /// request leaves the running countdown alone.
        /// </summary>
        private void plzHide() {
            if (timerAction != TimerAction.TH_HIDE) {
                this.timer.Stop();
                timerAction = TimerAction.TH_HIDE;
                this.timer.Interval = 40;
                timer.Start();
            }
        }
        /// <summary>
        /// The popup is moved and resized only when the node under where differs from
        /// currentTreeNode, so lingering on one node neither moves nor redraws it.
        /// </summary>
        private void showTooltip() {

            if (!this.appActive || !active) {
                hideTooltip();
            } else {

                TreeNode node = hostTree.GetNodeAt(where.X, where.Y);
                if (node != null) {
                    this.text = node.ToolTipText;
                    if (!String.IsNullOrEmpty(text)) {
                        if (node != currentTreeNode && this.appActive) {
                            Point pt = hostTree.PointToScreen(node.Bounds.Location);
                            // Shifted one pixel left so the text, drawn at x=1 inside the popup,
                            // starts at the node's left edge. The size adds 2 for the border: text
                            // 80 px wide on 16 px items gives an 82x18 popup.
                            this.Location = new Point(pt.X - 1, pt.Y);
                            int width = (int)CreateGraphics().MeasureString(text, Font).Width;
                            Size = new Size(width + 2, hostTree.ItemHeight + 2);
                            this.Invalidate();
                            Show();
                            timer.Stop();
                        }
                    }
                }

                // Hides when the pointer is over no node or the node has no tooltip text.
                if (node == null || String.IsNullOrEmpty(text)) {
                    hideTooltip();
                }
                currentTreeNode = node;
            }
        }
        private void hideTooltip() {
            Hide();
        }
        /// <summary>
        /// Win32 message numbers and the WM_MOUSEACTIVATE return code handled in WndProc.
        /// </summary>
        private const int WM_MOUSEACTIVATE = 0x21, MA_NOACTIVATE = 0x03;
        private const int WM_SETFOCUS = 7;
        private const int WM_ACTIVATEAPP = 28;
        private const int WM_LBUTTONDOWN = 0x201, WM_LBUTTONUP = 0x202, WM_LBUTTONDBLCLK = 0x203;
        private const int WM_RBUTTONDOWN = 0x204, WM_RBUTTONUP = 0x205, WM_RBUTTONDBLCLK = 0x206;
        private const int WM_MBUTTONDOWN = 0x207, WM_MBUTTONUP = 0x208, WM_MBUTTONDBLCLK = 0x209;

        private TreeNode currentTreeNode;
        private string text;
        /// <summary>
        /// Starts true so the popup can show before any WM_ACTIVATEAPP arrives.
        /// </summary>
        private bool appActive = true;
        /// <summary>
        /// Direct user32 calls that WndProc uses to return focus and to forward mouse messages to
        /// the tree.
        /// </summary>
        public abstract class Win32 {
            [DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
            public static extern IntPtr SetFocus(HandleRef hWnd);
            [DllImport("user32.dll", CharSet = CharSet.Auto)]
            public static extern IntPtr SendMessage(HandleRef hWnd, int msg, IntPtr wParam, IntPtr lParam);
        }
    }
}
