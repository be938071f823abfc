/*
 * An extension provider for the inspector that supplies property factories, categories, infos and
 * editors as arrays.
 */
using Elrevia.Together.OpenAPI3.Inspector;
namespace Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider{
public interface IPropertyExtensionProvider: IExtensionProvider{
 IPropertyFactory[] PropertyFactories{get;}
 IPropertyCategory[] PropertyCategories{get;}
 IPropertyInfo[] PropertyInfos{get;}
 IPropertyEditor[] PropertyEditors{get;}
}
}
