/*
 * Delegate property handling for Delphi that blocks edits to "$issubroutine" and leaves all other
 * properties to DelegatePropertyPerformer.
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
  public class DelphiDelegatePropertyPerformer: DelegatePropertyPerformer {

    public DelphiDelegatePropertyPerformer() {}

    /// <summary>
    /// The check ignores the element, the value and the template, so "$issubroutine" stays
    /// read-only for every delegate and every proposed value.
    /// </summary>
    protected override bool CanSetValue(Element element, string propName, string propValue, Element template) {
      switch (propName) {
        case "$issubroutine": { // Don't allow changing from the properties dialog
          return false;
        }
      }
      return base.CanSetValue(element, propName, propValue, template);
    }
  }
}
