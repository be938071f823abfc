/*
 * Exposes one SciParameter as a model Property named "$Parameters" whose value is the parameter's
 * text, and offers its details through a nested property map. getSubproperties builds a new
 * PropertyMapImpl on each call. That map copies the name, type and modifier flags into a Hashtable
 * when it is built, but its writes go straight to the SciParameter. After a write, the getter and
 * setter accessors of the parameter's owner are found through PropertyPropertyPerformer.
 * syncParameterLists then copies the owner's parameter list into them, and the setter also gets a
 * trailing value parameter.
 */
using System;
using System.Collections;
using Elrevia.SCI;
using static Elrevia.Together.OpenAPI3.SCI.SciHelperAccess;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.ModelPerformers.Basics;

namespace Elrevia.Together.ModelPerformers.Properties {
  public class ParamsPropertyAdapter : Elrevia.Together.OpenAPI3.Model.Elements.Property {
    #region Class PropertyMapImpl

    /// <summary>
    /// Reads come from a table filled once in the constructor, so a change made through
    /// setPropertyValue shows up only in a map built afterwards.
    /// </summary>
    public class PropertyMapImpl : PropertyMap {

      private readonly Hashtable myhtProperties;
      private SciParameter sciParameter;
      /// <summary>
      /// Set by the public constructor, which is the only way to build this map, so
      /// setPropertyValue can always reach the adapter to run the accessor sync.
      /// </summary>
      private ParamsPropertyAdapter myProperty;

      /// <summary>
      /// The chained private constructor runs first, so the table is filled from the adapter's
      /// parameter before myProperty is assigned.
      /// </summary>
      public PropertyMapImpl(ParamsPropertyAdapter ppa)
      : this(ppa.mySciParameter) {
        myProperty = ppa;
      }

      private PropertyMapImpl(SciParameter parameter) {
        myhtProperties = new Hashtable();

        string typeRef = SciUtils.GetTypeReferencedElement(parameter.Type);

        myhtProperties.Add("$TypeRefElement", new Elrevia.Together.OpenAPI3.Model.Utils.Properties.PropertyAdapter("$TypeRefElement", typeRef));
        myhtProperties.Add("$typeName", new Elrevia.Together.OpenAPI3.Model.Utils.Properties.PropertyAdapter("$typeName", parameter.Type.GetCanonicalText()));
        myhtProperties.Add("$name", new Elrevia.Together.OpenAPI3.Model.Utils.Properties.PropertyAdapter("$name", parameter.Name));
        myhtProperties.Add("$shortType", new Elrevia.Together.OpenAPI3.Model.Utils.Properties.PropertyAdapter("$shortType", parameter.Type.GetText()));

        // Each modifier flag is stored as "" when set and null when not. The null-testing
        // hasProperty therefore reports only the modifiers that are set: for an out parameter,
        // "param_out" gives true and "param_ref" gives false.
        myhtProperties.Add("param_in", new Elrevia.Together.OpenAPI3.Model.Utils.Properties.PropertyAdapter("param_in", parameter.SciProperties[SciProperty.Property_in] ? "" : null));
        myhtProperties.Add("param_out", new Elrevia.Together.OpenAPI3.Model.Utils.Properties.PropertyAdapter("param_out", parameter.SciProperties[SciProperty.Property_out] ? "" : null));
        myhtProperties.Add("param_ref", new Elrevia.Together.OpenAPI3.Model.Utils.Properties.PropertyAdapter("param_ref", parameter.SciProperties[SciProperty.Property_ref] ? "" : null));
        myhtProperties.Add("param_byval", new Elrevia.Together.OpenAPI3.Model.Utils.Properties.PropertyAdapter("param_byval", parameter.SciProperties[SciProperty.Property_byval] ? "" : null));
        myhtProperties.Add("param_params", new Elrevia.Together.OpenAPI3.Model.Utils.Properties.PropertyAdapter("param_params", parameter.SciProperties[SciProperty.Property_params] ? "" : null));
        myhtProperties.Add("param_optional", new Elrevia.Together.OpenAPI3.Model.Utils.Properties.PropertyAdapter("param_optional", parameter.SciProperties[SciProperty.Property_optional] ? "" : null));
        myhtProperties.Add("param_const", new Elrevia.Together.OpenAPI3.Model.Utils.Properties.PropertyAdapter("param_const", parameter.SciProperties[SciProperty.Property_const] ? "" : null));

        sciParameter = parameter;
      }

      /// <summary>
      /// Gives null both for names not in the table and for modifier flags that are not set.
      /// </summary>
      public string getPropertyValue(string propertyName) {
        string propValue = null;
        Elrevia.Together.OpenAPI3.Model.Elements.Property prop = getProperty(propertyName);
        if (prop != null) {
          propValue = prop.getValue();
        }
        return propValue;
      }


      /// <summary>
      /// The Hashtable indexer gives null for a missing key, so an unknown name yields null instead
      /// of throwing.
      /// </summary>
      public virtual Elrevia.Together.OpenAPI3.Model.Elements.Property getProperty(string propertyName) {
        //return our cached properties
        return myhtProperties[propertyName] as Elrevia.Together.OpenAPI3.Model.Elements.Property;
      }

      public virtual bool hasProperty(string propertyName) {
        return (getPropertyValue(propertyName) == null) ? false : true;
      }

      /// <summary>
      /// A null stored value never matches, even when propertyValue is also null.
      /// </summary>
      public virtual bool hasPropertyValue(string propertyName, string propertyValue) {
        bool hasPropertyValue = false;
        string theValue = getPropertyValue(propertyName);
        if (theValue != null) {
          hasPropertyValue = theValue.Equals(propertyValue);
        }
        return hasPropertyValue;
      }

      /// <summary>
      /// Items come in Hashtable enumeration order, not in the order they were added.
      /// </summary>
      public PropertyEnumeration properties() {
        ArrayList properties = new ArrayList();

        IDictionaryEnumerator enumer = myhtProperties.GetEnumerator();
        while (enumer.MoveNext()) {
          properties.Add(enumer.Value as Elrevia.Together.OpenAPI3.Model.Elements.Property);
        }

        return EnumerationConverter.CreatePropertyEnumeration(properties);
      }

      public ICollection propertyNames() {
        return myhtProperties.Keys;
      }

      /// <summary>
      /// The enumeration holds one property when the name is known and is empty otherwise.
      /// </summary>
      public PropertyEnumeration properties(string propertyName) {
        ArrayList properties = new ArrayList();
        Elrevia.Together.OpenAPI3.Model.Elements.Property prop = getProperty(propertyName);
        if (prop != null) {
          properties.Add(prop);
        }
        return EnumerationConverter.CreatePropertyEnumeration(properties);
      }
      public bool canSetPropertyValue(string propertyName, string propertyValue) {
        return false;
      }

      /// <summary>
      /// The accessors are looked up before the change and passed on to syncParameterLists, which
      /// looks up again any that are null. The method always returns null.
      /// </summary>
      public Elrevia.Together.OpenAPI3.Model.Elements.Property setPropertyValue(string propertyName, string propertyValue) {

        SciElement getter = PropertyPropertyPerformer.GetAccessorReferencedElement(sciParameter.Owner as SciCompoundMember, SciElementKind.Function_Get);
        SciElement setter = PropertyPropertyPerformer.GetAccessorReferencedElement(sciParameter.Owner as SciCompoundMember, SciElementKind.Function_Set);
        

        try {
          // Names not listed, including "param_params" and "param_optional", change nothing but
          // still trigger the sync below. Exceptions are swallowed, so the sync runs even after a
          // failed write.
          switch (propertyName) {
            case "$elementType":
            case "$typeName":
              SciUtils.SetType(sciParameter, propertyValue, sciParameter.Type);
              break;

            case "$name":
              sciParameter.Name = propertyValue;
              break;

            // Each modifier case first clears in, out, ref, byval and const, so at most one of
            // them stays set. For example, setting "param_out" to "" on a ref parameter leaves
            // only out set, while a null value leaves all five cleared.
            case "param_byval":
              clearModifiers(sciParameter);
              sciParameter.SciProperties[SciProperty.Property_byval] = (propertyValue == null) ? false : true;
              break;
            case "param_in":
              clearModifiers(sciParameter);
              sciParameter.SciProperties[SciProperty.Property_in] = (propertyValue == null) ? false : true;
              break;
            case "param_out":
              clearModifiers(sciParameter);
              sciParameter.SciProperties[SciProperty.Property_out] = (propertyValue == null) ? false : true;
              break;
            case "param_ref":
              clearModifiers(sciParameter);
              sciParameter.SciProperties[SciProperty.Property_ref] = (propertyValue == null) ? false : true;
              break;
            case "param_const":
              clearModifiers(sciParameter);
              sciParameter.SciProperties[SciProperty.Property_const] = (propertyValue == null) ? false : true;
              break;
          }
        }
        catch {
        }

        myProperty.syncParameterLists(getter, setter);

        return null;
      }

      /// <summary>
      /// All five writes share one try, so the first assignment that throws skips the rest without
      /// any report.
      /// </summary>
      private void clearModifiers(SciParameter parameter){
        try {
          parameter.SciProperties[SciProperty.Property_in] = false;
          parameter.SciProperties[SciProperty.Property_out] = false;
          parameter.SciProperties[SciProperty.Property_ref] = false;
          parameter.SciProperties[SciProperty.Property_byval] = false;
          parameter.SciProperties[SciProperty.Property_const] = false;
        }catch{
        }
      }


      public bool canAddProperty(string propertyName, string propertyValue) {
        return false;
      }

      public Elrevia.Together.OpenAPI3.Model.Elements.Property addProperty(string propertyName, string propertyValue) {
        return null;
      }

      public bool IsPropertyReadOnly(string propertyName) {
        return true;
      }
    }
    #endregion Class PropertyMapImpl

    private SciParameter mySciParameter;
    private Elrevia.Together.OpenAPI3.Model.Elements.Element myElement;

    /// <summary>
    /// element is returned by getElement; the parameter is read and changed by every other member.
    /// </summary>
    public ParamsPropertyAdapter(SciParameter parameter, Elrevia.Together.OpenAPI3.Model.Elements.Element element) {
      mySciParameter = parameter;
      myElement = element;
    }

    /// <summary>
    /// Gives the same name for every parameter, whatever the parameter is called.
    /// </summary>
    public string getName() {
      //this one only exists to make the facade complete.
      return "$Parameters";
    }


    public string getValue() {
      //this one only exists to make the facade complete.
      return mySciParameter.GetText();
    }

    public bool isWritable() {
      return true;
    }

    /// <summary>
    /// Asks only whether the type accepts the text as a reference, even though setValue also
    /// accepts null, which deletes the parameter.
    /// </summary>
    public bool canSetValue(string newValue) {
      return mySciParameter.Type.CanSetReferenceText(newValue);
    }

    /// <summary>
    /// A null value deletes the parameter; any other value replaces the type's reference text. The
    /// accessors are resolved first, from the owner as it stands before the change. They are synced
    /// only if at least one exists, and any exception is logged, not rethrown.
    /// </summary>
    public void setValue(string newValue) {
      try {
        SciElement getter = PropertyPropertyPerformer.GetAccessorReferencedElement(mySciParameter.Owner as SciCompoundMember, SciElementKind.Function_Get);
        SciElement setter = PropertyPropertyPerformer.GetAccessorReferencedElement(mySciParameter.Owner as SciCompoundMember, SciElementKind.Function_Set);
        if (newValue == null) {
          mySciParameter.Delete();
        } else {
          mySciParameter.Type.ReferenceText = newValue;
        }

        //sync
        if (getter != null || setter != null) {
          syncParameterLists(getter, setter);
        }
      }
      catch (Exception ex) {
       GlobalLog.Instance.TraceException("ModelPerformers", this, ex);
      }
    }

    /// <summary>
    /// Null arguments are looked up again from the owner. The casts to SciFunction throw
    /// InvalidCastException if a found accessor is some other kind of element. ParamsUtil acts only
    /// when the owner is a SciDelegate or a SciFunction and ignores any other owner.
    /// </summary>
    internal void syncParameterLists(SciElement getter, SciElement setter) {
      //Just to be sure, I'll get the getter and the setter one more time,
      //if it's not passed in, and call the C# hacked thingy instead
      SciElement useGetter = ((getter != null) ? getter : PropertyPropertyPerformer.GetAccessorReferencedElement(mySciParameter.Owner as SciCompoundMember, SciElementKind.Function_Get));
      SciElement useSetter = ((setter != null) ? setter : PropertyPropertyPerformer.GetAccessorReferencedElement(mySciParameter.Owner as SciCompoundMember, SciElementKind.Function_Set));
      ParamsUtil.syncAccessorParameterLists(mySciParameter.Owner, (SciFunction)useGetter, (SciFunction)useSetter);
    }

    /// <summary>
    /// Returns a fresh snapshot on each call, built from the parameter's current state.
    /// </summary>
    public virtual PropertyMap getSubproperties() {
      return new PropertyMapImpl(this);
    }

    public Elrevia.Together.OpenAPI3.Model.Elements.Element getElement() {
      return myElement;
    }
  }
}
