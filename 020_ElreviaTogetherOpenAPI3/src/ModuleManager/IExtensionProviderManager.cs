/*
 * Loads providers singly or in bulk, unloads them by group name, and lists loaded ones through a
 * non-generic enumerator.
 */
using System.Collections.Generic;
using Elrevia.Together.OpenAPI3.ModuleManager;
namespace Elrevia.Together.OpenAPI3.ModuleManager{
public interface IExtensionProviderManager{
void Load (params IExtensionProvider[] providers);
void Load (IExtensionProvider provider);
void Unload(string groupName);
System.Collections.IEnumerator GetLoadedExtensions(string type);
}
}
