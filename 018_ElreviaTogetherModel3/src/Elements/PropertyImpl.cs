/*
 * Wraps another Property and forwards most calls to it, with two differences. getValue turns any
 * exception into a logged null. setValue follows the write with cache clearing and change
 * notifications to the model's launcher, transaction helper and link booster.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.Model3.Elements {
  internal class PropertyImpl : Property {
    private Property myProperty;
    private IModelEx myModel;

    public PropertyImpl(Property prop, IModelEx model) {
      myProperty = prop;
      myModel = model;
    }

    // Property
    public Element getElement() {
      return myProperty.getElement();
    }

    public bool canSetValue(string newValue) {
      return myProperty.canSetValue(newValue);
    }

    public string getName() {
      return myProperty.getName();
    }

    public string getValue() {
      // Callers get null both for a null value and for a failed read, and the exception is only
      // traced to the global log.
      try {
        return myProperty.getValue();
      } catch (Exception exception) {
        Elrevia.Together.InternalAPI.Diagnostics.GlobalLog.Instance.TraceException(
          "Model", this, exception, "in PropertyImpl.getValue(), assuming null");
        return null;
      }
    }

    public PropertyMap getSubproperties() {
      return myProperty.getSubproperties();
    }

    public void setValue(String newValue) {
      string name = getName();
      // The old value has to be read before the write, because it is passed to the launcher
      // alongside the new one.
      string oldValue = getValue();
      Element element = getElement();
      myProperty.setValue(newValue);
      ((Elrevia.Together.OpenAPI3.Model.Extension.Cache.PropertyCache)element).ClearPropertyCache(name);
      myModel.Launcher.PostSetPropertyValue(element, name, newValue, oldValue); // warn Launcher !
      myModel.TransactionHelper.PropertyChanged(element);
      myModel.LinkBooster.UpdateDependant(element);
    }

    public bool isWritable() {
      return myProperty.isWritable();
    }
  }
}
