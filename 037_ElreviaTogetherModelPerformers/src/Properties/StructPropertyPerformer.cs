using Elrevia.Together.OpenAPI3.SCI.SciHelperAccess;
using Elrevia.SCI;
using Elrevia.SES;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Exceptions;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;
using Elrevia.Together.OpenAPI3.Model.Extension.Property;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using Elrevia.Together.OpenAPI3.IDE3.Helpers;
using Elrevia.Together.OpenAPI3.IDE3;
using Elrevia.Together.OpenAPI3.Model.Elements.Extension;
using Elrevia.Together.OpenAPI3.Model.Utils.Extension;
using Elrevia.Together.OpenAPI3.Transaction;
using Elrevia.Together.ModelPerformers.Impl;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.ModelBasics.PropertyPerformers;
using Elrevia.Together.OpenAPI3.Model.Modification;
using Elrevia.Together.ModelPerformers.Properties;
using Elrevia.Together.ModelPerformers;

namespace Elrevia.Together.ModelPerformers.Properties {
  /// <summary>
  /// Structs take all their property handling from ClassPropertyPerformer unchanged.
  /// </summary>
  public class StructPropertyPerformer : ClassPropertyPerformer {

  }
}
