/*
 * Contract for an interactive tool that is handed a drawing view and optional setup data, then
 * receives mouse, drag-and-drop, keyboard, focus, menu and scroll events. The view can be assigned
 * but not read back through this interface. Only ProcessKeyMessage and KeyDown return a bool;
 * every other event method is void. The Activatable flag and deactivate control whether the tool
 * is switched on.
 */
using System;
using System.Windows.Forms;

namespace Elrevia.Together.DrawingSurface
{
    public interface ITool
    {
        IDrawingView DrawingView
        {
            set;
        }

        void setData(params object[] data);
        
        bool Activatable
        {
            get;
            set;
        }

        void deactivate();

        void MouseClick(MouseEventArgs evt);
        void MouseDoubleClick(MouseEventArgs evt);
        void MouseDown(MouseEventArgs evt);
        void MouseDrag(MouseEventArgs evt);
        void MouseUp(MouseEventArgs evt);
        void MouseMove(MouseEventArgs evt);
        void MouseLeave(EventArgs evt);
        void MouseEnter(EventArgs evt);
        void MouseHover(EventArgs evt);

        void DragEnter(DragEventArgs evt);
        void DragDrop(DragEventArgs evt);
        void DragLeave(EventArgs evt);
        void DragOver(DragEventArgs evt);

        bool ProcessKeyMessage(Message m);
        bool KeyDown(KeyEventArgs evt);

        void LostFocus(EventArgs evt);
        void MenuPopup(EventArgs args);

        void ScrollValueChanged();
    }
}
