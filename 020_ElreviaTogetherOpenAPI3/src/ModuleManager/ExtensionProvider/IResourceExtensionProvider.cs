/*
 * Contributes string and image resource registrations together with an Assembly.
 */
using System.Reflection;

namespace Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider{
public interface IResourceExtensionProvider: IExtensionProvider{
 IRegistryItemDescriptor[] StringResources {get;}
 IRegistryItemDescriptor[] ImageResources {get;}
 Assembly Assembly {get;}
}
}
