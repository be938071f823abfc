using System.Collections.Generic;

namespace Elrevia.Together.UMLDiagrams1x.Common.Diagram
{
  /// <summary>
  /// State shared by the common UML diagrams.
  /// </summary>
  public class ICommonDiagram
  {
    public static readonly ElementAcceptanceStatus elementAcceptanceStatus = new ElementAcceptanceStatus();
  }

  /// <summary>
  /// The element kinds a diagram accepts without further checks.
  /// </summary>
  public class ElementAcceptanceStatus
  {
    private readonly HashSet<string> mySimpleAllowed = new HashSet<string>();

    public void setSimpleAllowed(string kind)
    {
      mySimpleAllowed.Add(kind);
    }
  }
}
