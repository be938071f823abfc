/*
 * Offers every public static field declared on RegistrationClass as a choice. Each field's string
 * value is resolved through the model to its first MetaInfo and wrapped, together with the field
 * name and the originating argument, in a MetaInfoCapsule. query later uses that carried argument
 * to match the chosen capsule back to a manifest argument.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.Performers;

namespace Elrevia.Together.Model3.PerformerMine {

  // adapter for values presented as a constant in RegistrationClass, e.g metaclass or queryMode.
  internal class RegistrationClassParameterAdapter : RegistrationData.Parameters {
    private readonly List<MetaInfoCapsule> valueSet;
    private readonly string name;
    private readonly bool isMandatory;

    public RegistrationClassParameterAdapter(string name, bool mandatory, PerformerCategoryManifest.Argument argument) {
      this.isMandatory = mandatory;
      this.name = name;
      valueSet = new List<MetaInfoCapsule>();
      
      // RegistrationClass is a class with constant fields.
      FieldInfo[] contents = typeof(RegistrationClass).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.DeclaredOnly);
      string contentValue;
      MetaInfo metaInfoObject;
      foreach (FieldInfo fi in contents) {
        contentValue = fi.GetValue(null) as string;  // constant must be non-null
        metaInfoObject = ModelAccess.getInstance().getFirstMetaInfo(contentValue);
        // Fields come in reflection order, which the runtime does not guarantee to be declaration
        // order.
        valueSet.Add(new MetaInfoCapsule(fi.Name, metaInfoObject, argument));
      }
    }

    public Type Type {
      get {
        // The type is always MetaInfoCapsule, whatever RegistrationClass holds, whereas
        // StringParameterAdapter reports its constant-holder type.
        return typeof(MetaInfoCapsule);
      }
    }

    public System.Collections.ICollection ValueSet {
      get {
        return valueSet;
      }
    }

    public string Name {
      get {
        return name;
      }
    }

    public bool IsMandatory {
      get {
        return this.isMandatory;
      }
    }
  }
}
