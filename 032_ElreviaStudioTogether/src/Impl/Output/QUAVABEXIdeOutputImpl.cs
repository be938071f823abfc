/*
 * Exposes IDE output panes by name: lookups go to the message service's groups, and Add returns an
 * existing pane or creates a new QUAVABEXIdeOutputPaneImpl. Visibility always reads true and
 * setting it has no effect.
 */
using Elrevia.Together.OpenAPI3.IDECore.Output;


using Elrevia.Studio.ToolsAPI;

namespace Elrevia.Studio.Together.Impl.Output
{
  public class QUAVABEXIdeOutputImpl : IIdeOutput
  {
      public QUAVABEXIdeOutputImpl()
	{
	}

     public IIdeOutputPane this[string sName] 
     {
      get
      {
        IIdeOutputPane outputPane = 
          DelphiUtils.MessageService.GetGroup(sName) as IIdeOutputPane;
        return outputPane;
      }
    }
     
    public bool Visible
    {
      get
      {
        return true; 
      }

      set
      {
        // not implemented
      }
    }

    public IIdeOutputPane Add(string sName)
    {
      // Performs the name lookup twice when the pane exists; when it does not, a new pane object
      // is returned for that name.
      if (this[sName] != null)
        return this[sName];
      
      return new QUAVABEXIdeOutputPaneImpl(sName);
    }

    public IIdeOutputPane DefaultPane
    {
      get {
        return QUAVABEXIdeOutputPaneImpl.DefaultPane;
      }
    }
  }
}
