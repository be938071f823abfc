/*
 * Property performer for Delphi modules, built on SciPropertyPerformer. It exposes a fixed set of
 * twelve property names, the same for every element. "$Namespace" is computed from the module's
 * code model, and every other name is read through the base class.
 */
using System;
using System.Collections;

using Elrevia.Together.InternalAPI;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.InternalAPI.Diagnostics;

using Elrevia.Together.ModelBasics;
using Elrevia.Together.ModelBasics.BasicPerformers;

using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.ModelPerformers.Properties;
using Elrevia.Together.ModelPerformers.Properties.Inplace;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Config;

using Elrevia.Together.OpenAPI3.Properties;


using Elrevia.SCI;

namespace Elrevia.Together.LanguageSupport.Delphi.ModelPerformers.Properties {
  internal class DelphiModulePropertyPerformer: SciPropertyPerformer {
    private static Hashset ourPropertySet;

    /// <summary>
    /// The set is filled once, in the static constructor, and is shared by every instance.
    /// </summary>
    static DelphiModulePropertyPerformer() {
      ourPropertySet = new Hashset();
      ourPropertySet.Add("Alias");
      ourPropertySet.Add("@author");
      ourPropertySet.Add("@docComment");
      ourPropertySet.Add("$file");
      ourPropertySet.Add("$language");
      ourPropertySet.Add("$name");
      ourPropertySet.Add("$Namespace");
      ourPropertySet.Add("$ReadOnly");
      ourPropertySet.Add("@Since");
      ourPropertySet.Add("@stereotype");
      ourPropertySet.Add("@visibility");
      ourPropertySet.Add("@Version");
    }

    protected override string GetValue(Element element, string propName) {
      string anObject = null;
      try {
        switch (propName)
        {
          case "$Namespace":
          {
            SciClass sciClass = SciUtils.FindCodeElement(element) as SciClass;
            // Elements whose code model is not a SciClass leave the namespace null.
            if (sciClass != null)
            {
              anObject = sciClass.Namespace;
            }
            break;
          }
          default :
          {
            anObject = base.GetValue(element, propName);
          }
            break;
        }
      } catch(Exception exception) {
        // Failures in either read are traced and reported as a null value rather than thrown.
        DebugMonitor.TraceException(this,exception);
      }
      return anObject;
    }
    /// <summary>
    /// This returns the shared static set itself, so callers get the same collection object for
    /// every element.
    /// </summary>
    protected override ICollection PropertyNames(Element element) {
      return ourPropertySet;
    }
  }
}
