/*
 * Delphi multi-tag property performer for fields that refuses doc-comment edits on union fields
 * and otherwise defers to the inherited check in MultiTagPropertyPerformer.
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


namespace Elrevia.Together.LanguageSupport.Delphi.ModelPerformers.Properties
{
  public class DelphiAttributeMultiTagPropertyPerformer : MultiTagPropertyPerformer
  {
    protected override bool canSetDocComment(SciElement sciElement, string propName, string propValue) {
      // A field with any non-null "unionField" user-data entry is refused before the base check
      // runs.
      if (sciElement.UserData["unionField"] != null)
        return false;
      return base.canSetDocComment(sciElement, propName, propValue);
    }
  }
}
