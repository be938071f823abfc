/*
 * Exposes a node's width as a diameter property and, when set, turns the node into a square of
 * that size kept about the same center.
 */
namespace Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.Diagram.Basics.Util;
using Elrevia.Together.ModelBasics.DesignPerformers;

public class DiameterPropertyPerformer : PropertyPerformer
{
  public DiameterPropertyPerformer()
    : base("diameter")
  {
  }
  protected override string GetValue(Element element, string propName)
  {
    System.Drawing.Rectangle nodeBounds = DesignPropUtil.GetNodeBounds((Reference)element);
    int currentValue = nodeBounds.Width;
    // A width below 1 is reported as 6.
    if (currentValue < 1)
      currentValue = 6;
    return currentValue.ToString();
  }
  protected override Property SetValue(Element element, string propName, string propValue, Element template)
  {
    System.Drawing.Rectangle nodeBounds = DesignPropUtil.GetNodeBounds((Reference)element);
    string currentValue = nodeBounds.Width.ToString();
    try
    {
      int newVal = int.Parse(propValue);
      if (newVal > 0)
      {
        int delta = newVal - nodeBounds.Width;
        // delta / 2 is integer division, so the shift truncates toward zero. Example: width 10 at
        // (100,100) set to 20 gives delta 10, shift 5, bounds (95,95,20,20); shrinking 10 to 7
        // gives delta -3, shift -1.
        int halfDelta = (int)System.Math.Floor((double)(delta / 2));
        nodeBounds = new System.Drawing.Rectangle(nodeBounds.X - halfDelta, nodeBounds.Y - halfDelta, newVal, newVal);
        element.setPropertyValue("bounds", DesignPropUtil.createBoundsFromPositions(nodeBounds));
        // UserSize is set so the node keeps this size instead of returning to its preferred size.
        element.setPropertyValue("UserSize", System.Boolean.TrueString);
        currentValue = propValue;
      }
    }
    catch
    {
    }
    return new PropertyAdapter(propName, currentValue, element);
  }
}
