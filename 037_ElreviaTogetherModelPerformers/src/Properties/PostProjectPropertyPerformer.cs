/*
 * After a project property is set, renames the design model's references to the project from the
 * old value to the new one.
 */
using static Elrevia.Together.OpenAPI3.SCI.SciHelperAccess;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.ModelBasics.BasicPerformers;

namespace Elrevia.Together.ModelPerformers.Properties {
  public class PostProjectPropertyPerformer : Elrevia.Together.ModelBasics.BasicPerformers.BasicPostPropertyPerformer {
    /// <summary>
    /// Only oldValue and newValue are used; element and propName are not read.
    /// </summary>
    protected override void PostSetValue(Elrevia.Together.OpenAPI3.Model.Elements.Element element, string propName, string newValue, string oldValue) {
      DesignModelAccess.Model.RenameProjectReferences(oldValue, newValue);
    }

  }
}
