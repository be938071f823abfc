/*
 * Offers a fixed combo box of five operation stereotypes, each paired with a resource key resolved
 * through the core resource provider.
 */
using System;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Properties.Editors
{
class OperationStereotypeEditor : ComboBoxEditor
{
  public OperationStereotypeEditor()
    : base("$property.editor.design.classoperation_stereotype_editor", false)
  {
  }

  protected override String[,] GetData()
  {
    // Each row pairs a stereotype value with its resource key, so offering another stereotype
    // takes a new row here.
    return new String[,]
    {
      {"constructor", "Stereotype.constructor"},
      {"destructor", "Stereotype.destructor"},
      {"update", "Stereotype.update"},
      {"query", "Stereotype.query"},
      {"external", "Stereotype.external"}
    };
  }

  protected override IResProvider GetResourceProvider()
  {
    return ResourcesAccess.ResManager.CoreResourceProvider();
  }
}
}
