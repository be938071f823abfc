/*
 * Names one property and states whether its value may be cached.
 */
namespace Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider{
public interface IPropertyDescriptor{
 string PropertyName {get;}
 bool IsCachable {get;}
}
}
