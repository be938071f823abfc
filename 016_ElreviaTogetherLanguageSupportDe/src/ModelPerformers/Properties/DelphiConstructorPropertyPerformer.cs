/*
 * Handles constructor properties for Delphi: "$abstract" is always allowed, and making a
 * constructor abstract falls back to marking it virtual first when the direct set fails. Every
 * other property goes to ConstructorPropertyPerformer unchanged.
 */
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
using Elrevia.Together.OpenAPI3.Properties;

using Elrevia.SCI;


namespace Elrevia.Together.LanguageSupport.Delphi.ModelPerformers.Properties {
  public class DelphiConstructorPropertyPerformer: ConstructorPropertyPerformer {

    public DelphiConstructorPropertyPerformer() {}

    protected override bool CanSetValue(Element element, string propName, string propValue, Element template) {
      switch (propName) {
        case "$abstract": {
          return true;
        }
      }
      return base.CanSetValue(element, propName, propValue, template);
    }

    
    protected override Property SetValue(Element element, string propName, string propValue, Element template) {
      switch (propName) {
        case "$abstract": {
          // The comparison is case-sensitive, so only null or exactly "False" skip this path and
          // go to the plain base call; "false" and "True" both take it.
          if (propValue != null && propValue != bool.FalseString) {
            Property property = null;
            try { // in the case if "$abstract" is not a native attribute and there probably will be an exception while setting the value
              property = base.SetValue(element, propName, propValue, template);
            }
            catch (VetoException) {
            }
            if (property == null) {
              // After "$Virtual" is set to "True", the retry runs outside any catch, so a second
              // veto reaches the caller.
              base.SetValue(element, "$Virtual", bool.TrueString, template);
              property = base.SetValue(element, propName, propValue, template);
            }
            return property;
          }
          break;
        }
      }
      return base.SetValue(element, propName, propValue, template);
    }
  }
}
