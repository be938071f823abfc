using System;
using Elrevia.Studio.ToolsAPI;

namespace Elrevia.Studio.Together.Impl.Output
{
  /// <summary>
  /// Message pointing at a whole file: always line 1, column 1, with no children or help.
  /// </summary>
  public class QUAVABEXCustomMessage : IOTACustomMessage
  {
    public QUAVABEXCustomMessage(string fileName, string message)
    {
      _fileName = fileName;
      _message = message;
    }
    
    #region  IOTACustomMessage Members

    public int ColumnNumber
    {
      get
      {
        return 1;
      }
    }

    public int ChildCount
    {
      get
      {
        return 0;
      }
    }

    public int LineNumber
    {
      get
      {
        return 1;
      }
    }

    public void ShowHelp()
    {
    }

    public string FileName
    {
      get
      {
        return _fileName;
      }
    }

    public IOTACustomMessage GetChild(int index)
    {
      return null;
    }

    public string LineText
    {
    get { return _message; }
    }

    #endregion

    private string _message = String.Empty, _fileName = String.Empty;
  }
}
