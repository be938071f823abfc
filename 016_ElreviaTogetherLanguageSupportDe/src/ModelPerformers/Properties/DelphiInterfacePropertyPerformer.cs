/*
 * Interface property handling for Delphi that rejects more than one ancestor in "$ExtendsText" for
 * projects the Delphi language helper does not report as Delphi .NET, deferring to
 * InterfacePropertyPerformer in every other case.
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
using Elrevia.Together.OpenAPI3.Properties;

using Elrevia.SCI;


namespace Elrevia.Together.LanguageSupport.Delphi.ModelPerformers.Properties {
  public class DelphiInterfacePropertyPerformer: InterfacePropertyPerformer {

    public DelphiInterfacePropertyPerformer() {}

    protected override bool CanSetValue(Element element, string propName, string propValue, Element template) {
      switch (propName) {
        case "$ExtendsText": {
          SciClass aSciClass = SciUtils.FindCodeElement(element) as SciClass;
          // This assumes the element resolves to a SciClass whose project's language helper is a
          // SciDelphiHelper.
          SciDelphiHelper helper = aSciClass.Project.GetLanguageHelper() as SciDelphiHelper;
          if (!helper.IsDelphiDotNet(aSciClass.Project)) {
            if (propValue != null) {
              // The list is split on commas only: "IFoo, IBar" gives two parts and is refused,
              // "IFoo" gives one and goes on to the base check, and a null value is not split at
              // all.
              string [] array = propValue.Split(new char []{','});
              if (array.Length > 1) { // multiple inheritance is not allowed in native Delphi
                return false;
              }
            }
          }
          break;
        }
      }
      return base.CanSetValue(element, propName, propValue, template);
    }
  }
}
