/*
 * Gives struct elements exactly the property handling of ClassPropertyPerformer, since this
 * subclass declares no members and overrides nothing.
 */
using static Elrevia.Together.OpenAPI3.SCI.SciHelperAccess;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.ModelPerformers.Properties;
using Elrevia.Together.ModelPerformers;

namespace Elrevia.Together.ModelPerformers.Properties {
  public class StructPropertyPerformer : ClassPropertyPerformer {

  }
}
