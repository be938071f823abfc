/*
 * An empty class with a parameterless constructor and no state.
 */
namespace Elrevia.Together.XMIExchange.handlers {
  public class XMLParserNET
  {
    public XMLParserNET()
    {
    }
  }
}
