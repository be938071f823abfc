/*
 * Resolves each style property from the instance's current state first and from the subclass's
 * initial table second. Writes go to the current state and raise a style change.
 */
namespace Elrevia.Together.DrawingSurface {
using System.Collections;

public class StaticShapeStyle : ShapeStyle {
  
  public StaticShapeStyle() {
  }

  internal override object getStyleProperty(string prop) {
    object retVal = null;
    // A null stored in the current state counts as unset, so it cannot hide the initial value.
    if (myCurrentState == null || (retVal = myCurrentState[prop]) == null) {
      Hashtable state = getInitialState();
      if (state != null) {
        retVal = state[prop];
      }
    }
    return retVal;
  }

  public override object getInitialStyleProperty(string prop) {
    object retVal = null;
    Hashtable state = getInitialState();
    if (state != null) {
      retVal = state[prop];
    }
    return retVal;
  }

  protected override void setStyleProperty(string propName, object propValue) {
    CurrentState[propName] = propValue;
    fireStyleChanged();
  }
}
}
