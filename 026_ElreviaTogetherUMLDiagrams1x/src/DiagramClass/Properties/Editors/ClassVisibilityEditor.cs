/*
 * Offers a fixed combo box of four class visibility values, each paired with a resource key.
 */
using System;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Properties.Editors
{
class ClassVisibilityEditor : ComboBoxEditor
{
  public ClassVisibilityEditor()
    : base("$property.editor.design.classvisibility_editor", true)
  {
  }

  protected override String[,] GetData()
  {
    return new String[,]
    {
      {"public", "visibility.public"},
      {"protected", "visibility.protected"},
      {"package", "visibility.package"},
      {"private", "visibility.private"}
    };
  }

  protected override IResProvider GetResourceProvider()
  {
    // Keys are resolved through the caller's provider, unlike the operation stereotype editor,
    // which uses the core provider.
    return ResourcesAccess.ResManager.CallerResourceProvider();
  }
}
}
