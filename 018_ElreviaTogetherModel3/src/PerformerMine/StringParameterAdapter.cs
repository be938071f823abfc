/*
 * Offers each public static field declared on a given constant-holder class as a string choice.
 * Each choice is a StringCapsule holding the field name, its string value and the originating
 * argument. Unlike the RegistrationClass adapter, values pass through as plain strings, and Type
 * reports the holder class itself.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Elrevia.Together.InternalAPI.Diagnostics;

using Elrevia.Together.OpenAPI3.Model.Extension.Performers;
using Elrevia.Together.OpenAPI3.Properties;

namespace Elrevia.Together.Model3.PerformerMine {

  internal class StringParameterAdapter : RegistrationData.Parameters {
    private readonly List<StringCapsule> valueSet;
    private readonly Type type;
    private readonly string name;
    private readonly bool isMandatory;

    public StringParameterAdapter(string name, Type valueContainer, bool mandatory, PerformerCategoryManifest.Argument argument) {
      this.isMandatory = mandatory;
      this.name = name;
      // This is the holder type, for example Language or DummyValueDomain as chosen in
      // argument2parameter.
      this.type = valueContainer;
      valueSet = new List<StringCapsule>();

      // valueContainer is a class with constant fields.
      FieldInfo[] contents = valueContainer.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.DeclaredOnly);
      string contentValue;
      foreach (FieldInfo fi in contents) {
        // A field whose value is not a string becomes null under the as cast, and the capsule is
        // still added.
        contentValue = fi.GetValue(null) as string;  // constant must be non-null
        valueSet.Add(new StringCapsule(fi.Name, contentValue, argument));
      }
    }

    public string Name {
      get {
        return name;
      }
    }

    public Type Type {
      get {
        return type;
      }
    }

    public System.Collections.ICollection ValueSet {
      get {
        return valueSet;
      }
    }

    public bool IsMandatory {
      get {
        return this.isMandatory;
      }
    }
  }

}
