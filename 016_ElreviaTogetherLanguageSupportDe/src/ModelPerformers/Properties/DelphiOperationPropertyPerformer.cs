/*
 * Delphi operation property handling layered on OperationPropertyPerformer. It makes
 * "$issubroutine" read-only and always permits "$abstract". The Pascal, stdcall and safecall
 * calling conventions are stored as boolean flags on the code element and read back as "True" or
 * "False". Setting "$abstract" first tries the base setter; if that yields nothing, it marks the
 * operation virtual and retries.
 */
using System;

using Elrevia.Together.InternalAPI;
using Elrevia.Together.ModelBasics;
using Elrevia.Together.ModelPerformers;
using Elrevia.Together.ModelPerformers.Properties;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.OpenAPI3.IDECore;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils; 
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.OpenAPI3.Properties;

using Elrevia.SCI;


namespace Elrevia.Together.LanguageSupport.Delphi.ModelPerformers.Properties {
  public class DelphiOperationPropertyPerformer: OperationPropertyPerformer
  {

    public DelphiOperationPropertyPerformer() {}

    protected override bool CanSetValue(Element element, string propName, string propValue, Element template) {
      switch (propName) {
        case "$issubroutine": { // Don't allow changing from the properties dialog
          return false;
        }
        case "$abstract": {
          return true;
        }
      }
      return base.CanSetValue(element, propName, propValue, template);
    }

    protected override Property SetValue(Element element, string propName, string propValue, Element template) {
      // changed decides whether anything is returned at all; overridden means the base result is
      // passed back as is instead of a new PropertyAdapter.
      bool changed = false;
      Property property = null;
      bool overridden = false;
      SciElement sciElement = SciUtils.FindCodeElement(element);
      // With no code element, nothing is set and null comes back, even for names the base class
      // would handle.
      if (sciElement == null)
        return null;
      switch (propName) {
        case "$abstract": {
          try { // In the case if "$abstract" is not a native attribute and there probably will be an exception while setting the value
            property = base.SetValue(element, propName, propValue, template);
          }
          catch (VetoException) {
          }
          // Unlike the constructor performer, the first attempt runs for every value, "False"
          // included. The virtual fallback only follows for values other than null or exactly
          // "False", and only when that attempt returned null or was vetoed.
          if (propValue != null && propValue != bool.FalseString && property == null) {
            base.SetValue(element, "$Virtual", bool.TrueString, template);
            property = base.SetValue(element, propName, propValue, template);
          }
          return property;
        }
        case "$CC_Pascal": {
          // Only the exact text "True" turns the convention on; any other value, including "true"
          // or null, turns it off. The boolean result is kept as changed, and false makes the
          // method return null.
          changed = SciUtils.SetSciProperty(sciElement, SciProperty.IsPascal, bool.TrueString.Equals(propValue));
          break;
        }
        case "$CC_Stdcall": {
          changed = SciUtils.SetSciProperty(sciElement, SciProperty.IsStdcall, bool.TrueString.Equals(propValue));
          break;
        }
        case "$CC_Safecall": {
          changed = SciUtils.SetSciProperty(sciElement, SciProperty.IsSafecall, bool.TrueString.Equals(propValue));
          break;
        }
        default: {
          // Base results, including null, are returned unchanged because overridden is set.
          property = base.SetValue(element, propName, propValue, template);
          changed = true;
          overridden = true;
          break;
        }
      }
      if (!changed)
        return null;
      else if (overridden)
        return property;
      // A calling-convention write that reports a change comes back as an adapter holding the
      // untrimmed value.
      return new PropertyAdapter(propName, propValue, element);
    }

    protected override string GetValue(Element element, string propName) {
      SciElement sciElement = SciUtils.FindCodeElement(element);
      // Reads return null when the element has no code model, before any base lookup.
      if (sciElement == null)
        return null;
      string retValue = null;
      switch (propName) {
        case "$CC_Pascal": {
          // Each flag becomes bool text, so an unset convention reads as "False".
          bool value = sciElement.SciProperties[SciProperty.IsPascal];
          retValue = value.ToString();
          break;
        }
        case "$CC_Stdcall": {
          bool value = sciElement.SciProperties[SciProperty.IsStdcall];
          retValue = value.ToString();
          break;
        }
        case "$CC_Safecall": {
          bool value = sciElement.SciProperties[SciProperty.IsSafecall];
          retValue = value.ToString();
          break;
        }
        default: {
          retValue = base.GetValue(element, propName);
          break;
        }
      }
      return retValue;
    }
  }
}
