/*
 * Creates ClassDotNetProperty instances for inspected elements, registered with a null editor id.
 */
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.DiagramClass.Properties{
  public class ClassDotNetPropertyFactory:ClassPropertyFactory{
    public ClassDotNetPropertyFactory(string id, string propertyName,string categoryId,string displayName,string description,IResProvider resProvider):base(id,propertyName,null,categoryId,displayName,description,resProvider){}
    public override IProperty CreateProperty(Element element){
      // The property is bound to the entity returned by ModelSearchHelper.GetEntity, not to the
      // element passed in.
      return new ClassDotNetProperty(this,ModelSearchHelper.GetEntity(element),PropertyName);
    }// CreateProperty
  }// ClassDotNetPropertyFactory
}// Elrevia.Together.DiagramClass.Properties
