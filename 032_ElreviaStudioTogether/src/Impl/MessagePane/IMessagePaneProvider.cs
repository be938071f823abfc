/*
 * Implementers wrap a child control in a named, Guid-identified message pane container window.
 */
using Elrevia.Studio.Together.Impl.MessagePane;
using System;
using System.Windows.Forms;

namespace Elrevia.Studio.Together.Impl.MessagePane
{
  public interface IMessagePaneProvider
  {
    WindowWrapper CreateMessagePanesContainer(String Name, Guid Id, Control ChildControl);
  }
}
