/*
 * Hosts a WinForms control as a dockable IDE pane under the given name, keyed by the Guid's string
 * form, and returns a WindowWrapper holding that same key.
 */
using System;
using System.Windows.Forms;
using Elrevia.Studio.Interop;
using Elrevia.Together.InternalAPI.IDEInterop;
using Branetec.Studio.Modeling.Interop;

namespace Elrevia.Studio.Together.Impl.MessagePane
{
    public class QUAVABEXMessagePaneProvider : IMessagePaneProvider
    {
        public WindowWrapper CreateMessagePanesContainer(string Name, Guid Id, Control ChildControl)
        {
            IInteropWindow wnd = new InteropWindow(ChildControl, true);
            TogetherInterop2.Instance.Host.ShowDockable(wnd, Name, Id.ToString());
            return new WindowWrapper(Id.ToString());
        }
    }
}
