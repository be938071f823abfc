/*
 * Reads, validates and writes the properties of a Delphi field. It handles the thread-variable,
 * union-field, type and initial-value properties itself and passes every other name to
 * AttributePropertyPerformer. Each method first resolves the element's code model as a SciField,
 * then switches on the property name. The "unionField" property can be read but never validated or
 * set, and canSetDocComment blocks doc comments on fields that carry that user-data entry.
 */
using System;

using Elrevia.Together.ModelBasics;
using Elrevia.Together.ModelPerformers.Properties;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Properties;
using Elrevia.Together.OpenAPI3.Properties.Wizard;

using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.SCI;


namespace Elrevia.Together.LanguageSupport.Delphi.ModelPerformers.Properties {
  public class DelphiAttributePropertyPerformer: AttributePropertyPerformer {
    private static Hashset ourPropertyNames = new Hashset();		// Initial Properties Names
		
		public DelphiAttributePropertyPerformer(): base() {
      ourPropertyNames.Add("$Const");
      ourPropertyNames.Add("@docComment");
      ourPropertyNames.Add("$name");
      ourPropertyNames.Add("$ReadOnlyModifier");
      ourPropertyNames.Add("@Static");
      ourPropertyNames.Add("@New");
      ourPropertyNames.Add("$typeName");
      ourPropertyNames.Add("$shortType");
      ourPropertyNames.Add("@visibility");
      ourPropertyNames.Add("$InitialValue");
      ourPropertyNames.Add("Alias");
      ourPropertyNames.Add("@stereotype");
      ourPropertyNames.Add("@Associates");
      ourPropertyNames.Add("$TypeRefElement");
      ourPropertyNames.Add("$Body");
      ourPropertyNames.Add("$ReadOnly");
      ourPropertyNames.Add("$language");
      ourPropertyNames.Add("$volatile");
      ourPropertyNames.Add("$attributesection");
      ourPropertyNames.Add("@Since");
      ourPropertyNames.Add("threadvar");
      ourPropertyNames.Add("unionField");
    }

    protected override string GetValue(Element element, string propName) {
      string retValue = null;
      // This runs outside the try, but any use of a null result below throws inside it, so a
      // missing field ends in a traced exception and a null return.
      SciField variable = SciUtils.FindCodeElement(element) as SciField;
      try {
        switch (propName) {
          case "threadvar": {
            // The flag is returned as bool text, "True" or "False".
            retValue = variable.SciProperties[SciProperty.IsThreadvar].ToString();
            return retValue;
          }
          case "unionField": {
            // The as cast yields null when the entry is absent or is not a string, so ordinary
            // fields read as null.
            retValue = variable.UserData[propName] as string;
            return retValue;
          }
        }
        retValue = base.GetValue(element,propName);
      } catch(Exception aException) {
        DebugMonitor.TraceException(this,aException);
      }
      return retValue;
    }
    		
    protected override bool CanSetValue(Element element, string propName, string propValue, Element template) {
      bool retValue;
      SciField variable = SciUtils.FindCodeElement(element, template) as SciField;
      switch (propName) {
        case "$typeName": 
        case "$shortType": {
          // A proposed type is checked by building a SciType from the text with the field's
          // generic factory and asking the field whether it accepts it; null or empty text is
          // tested with no type at all.
          if (string.IsNullOrEmpty(propValue))		// void type
            retValue = variable.CanSetType(null);
          else {
            SciType sciType = SciUtils.GetSciGenericFactory(variable).NewType(propValue);
            retValue = variable.CanSetType(sciType);
          }
          break;
        }
        // The union marker can never be set through the property API.
        case "unionField": {
          retValue = false;
          break;
        }
        default: {
          retValue = base.CanSetValue(element, propName, propValue, template);
          break;
        }
      }
      return retValue;
    }
    
    /// <summary>
    /// This is the same rule as in the multi-tag performer: a field carrying a "unionField"
    /// user-data entry takes no doc comment.
    /// </summary>
    protected override bool canSetDocComment(SciElement sciElement, string propName, string propValue) {
      if (sciElement.UserData["unionField"] != null)
        return false;
      return base.canSetDocComment(sciElement, propName, propValue);
    }
    
    protected override Property SetValue(Element element, string propName, string propValue, Element template) {
      bool propWasSet = false;
      // Every branch, including the base call, works with the trimmed value, and the returned
      // PropertyAdapter carries it too.
      string trimmedPropValue = propValue == null ? null : propValue.Trim();
      SciField variable = SciUtils.FindCodeElement(element, template) as SciField;
      try {
        switch (propName) {
      	  case "$InitialValue": {
            bool hasInitialValue = trimmedPropValue != null && trimmedPropValue.Trim().Length != 0; 
            // Const status follows the value: "  5 " becomes "5" and sets IsConst, while null or
            // whitespace-only text clears it.
            SciUtils.SetSciProperty(variable, SciProperty.IsConst, hasInitialValue);
            ((PropertyCache)element).ClearPropertyCache(Strings.PROP_CONST,true);
            // A null value is stored as an expression built from an empty string, not as a null
            // InitialValue.
            variable.InitialValue = SciUtils.GetSciGenericFactory(variable).NewExpression(trimmedPropValue == null ? string.Empty : trimmedPropValue);
            propWasSet = true;
            break;
          }
          case "$shortType":
          case "$typeName": {
            // A non-null result means the text resolved to a template instantiation; the field's
            // existing type reference is then redirected to it, which requires the current type to
            // be a SciReference.
            SciTemplateInstantiation inst = getInstantiatedTemplate(variable, propValue);		// check if propValue is template
            if (inst != null) {
              ((SciReference)variable.Type).ReferencedElement = inst;
            }
            else {
              SciType type = null;
              // Non-empty text is turned into a type, with the current type passed along. This
              // branch uses the untrimmed propValue.
              if (!string.IsNullOrEmpty(propValue))
                SciUtils.SetType(variable, propValue, variable.Type);
              else
                variable.Type = type;						// void type
            }
            propWasSet = true;
            // Cached type-derived properties are dropped after either kind of type change.
            ClearTypePropertiesCache(element);
            break;
          }
          case "unionField": {
            // Leaving the flag false makes the method return null, the signal that nothing was
            // set.
            propWasSet = false;
            break;
          }
          default: {
            return base.SetValue(element, propName, trimmedPropValue, template);
          }
        }
      }
      catch(VetoException aException) {
        // A veto is passed on to the caller rather than traced. Any other exception is traced and,
        // if it occurred before propWasSet was raised, yields null.
        throw aException;
      }
      catch (Exception exception) {
        DebugMonitor.TraceException(this, exception);
      }
      if (!propWasSet)
        return null;
      else
        return new PropertyAdapter(propName, trimmedPropValue, element);
    }
  }
}
