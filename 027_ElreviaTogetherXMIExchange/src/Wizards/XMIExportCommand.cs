/*
 * Gets export settings from InterchangeUtils.getExportData, does nothing if that returns null, and
 * otherwise passes the file name and three flags to XMI11Export.export.
 */
using Elrevia.Together.OpenAPI3.Commands;
using Elrevia.Together.XMIExchange.util;
namespace Elrevia.Together.XMIExchange.Wizards {
  public class XMIExportCommand : ICommand {
    virtual public void Execute() {
      XMIExportData data = InterchangeUtils.getExportData();
      if (data == null) return;
      XMI11Export.export(data.getFileName(),
        data.isext(), data.isrose(), data.istcc(),
        @"C:\log.exp");
    }
  }
}
