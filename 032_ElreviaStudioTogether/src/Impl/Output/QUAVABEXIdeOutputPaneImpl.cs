using System;
using Elrevia.Studio.ToolsAPI;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Studio.Together.Impl.Output
{
	/// <summary>
	/// maintains the IDE custom ouput pane
	/// </summary>
	public class QUAVABEXIdeOutputPaneImpl : Elrevia.Together.OpenAPI3.IDECore.Output.IIdeOutputPane
   {
      public static readonly QUAVABEXIdeOutputPaneImpl DefaultPane = new QUAVABEXIdeOutputPaneImpl(ResourcesAccess.ResManager.CallerResourceProvider().GetString("DefaultMessagePaneTitle"));

      private IOTAMessageGroup _messageGroup;

      private string _name;


      /// <summary>
      /// Initializes a new instance of the QUAVABEXIdeOutputPaneImpl class
      /// </summary>
      public QUAVABEXIdeOutputPaneImpl(string name)
      {
         _name = name;                               
      }

      private void ensureAdded()
      {
         // The group is looked up or created once and then cached, so every public method can rely
         // on a non-null group after this call.
         if (_messageGroup != null)
            return;
         // A group already registered under this name is reused only if it passes this type check;
         // otherwise a new group is added under the same name.
         if (DelphiUtils.MessageService.GetGroup(_name) is Elrevia.Together.OpenAPI3.IDECore.Output.IIdeOutputPane)
         {
            _messageGroup = DelphiUtils.MessageService.GetGroup(_name);
            return;
         }
         _messageGroup = DelphiUtils.MessageService.AddMessageGroup(_name);
         // AutoScroll is set only on a group created here, not on a reused one.
         _messageGroup.AutoScroll = true;
      }

      #region Elrevia.Together.OpenAPI3.IDECore.Output.IIdeOutputPane Members

      /// <summary>
      /// Writes the specified string to the default Output Pane,
      /// and can be set to activate the Output Pane.
      /// </summary>
      /// <param name="sText">The string to be written</param>
      /// <param name="blnActivate">The specified way to activate the Output Pane
      ///  true- show the Output Pane, false - do not show the Output Pane</param>
      ///
      /// Add specified text to the default Output Pane.
      /// If there are already entries in the specified Output Pane,
      /// the entered text is appended to the next line.
      ///
      public void OutputText(string sText, bool blnActivate)
      {
         ensureAdded();
         // The text is written before activation, so the pane is already filled when it is shown.
         OutputText(sText);
         if (blnActivate)
            DelphiUtils.MessageService.ShowMessageView(_messageGroup);
      }

      /// <summary>
      /// Writes the specified string to the Output Pane
      /// </summary>
      /// <param name="sText">The string to be written</param>
      ///
      /// Add a specified String to the default Output Pane. If
      /// there are already entries in the specified Output Pane,
      /// the entered text are appended to the next line.
      ///
      public void OutputText(string sText)
      {
         ensureAdded();
         // Runs of CR/LF count as one break, so "a\r\n\r\nb" splits into "a" and "b". Leading or
         // trailing breaks give empty pieces, which the blank check skips. A null sText throws
         // here.
         System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(@"[\r\n]+");
         string[] lines = r.Split(sText);
         foreach (string line in lines)
         {
            if (line.Trim().Length == 0)
               continue;
            // Leading spaces are kept, since only the check trims. For example, "\tx" becomes "
            // x".
            QUAVABEXCustomMessage message = new QUAVABEXCustomMessage(null, line.Replace("\t", "    "));
#pragma warning disable 618
            DelphiUtils.MessageService.AddCustomMessage(message, _messageGroup);
#pragma warning restore 618
         }
      }

      /// <summary>
      /// Clears all the text contents of the Output Pane
      /// </summary>
      public void Clear()
      {
         ensureAdded();
         DelphiUtils.MessageService.ClearMessageGroup(_messageGroup);
      }

      /// <summary>
      /// Activates the default Output Pane,
      /// places it in focus and makes it the current, visible Output Pane.
      /// </summary>
      public void Activate()
      {
         ensureAdded();
         DelphiUtils.MessageService.ShowMessageView(_messageGroup);
      }

      #endregion      
   }
}
