/*
 * Only two distinct values exist. Seven extra names alias ExtensionProvidersLoaded (1) and one
 * aliases UnloadExtensionProviderGroup (2), so handlers cannot tell the aliases apart.
 */
namespace Elrevia.Together.OpenAPI3.Notify{
 public enum EXTENSION_PROVIDER_EVENTS{
  ExtensionProvidersLoaded = 1,
  UnloadExtensionProviderGroup = 2,
  EXTENSION_PROVIDER_LOAD = ExtensionProvidersLoaded,
  REGISTRATION = ExtensionProvidersLoaded,
  CHANGED = ExtensionProvidersLoaded,
  EP_EXTENSIONS_LOADED = ExtensionProvidersLoaded,
  ACTIVE_MODEL_PROVIDER_CHANGED = ExtensionProvidersLoaded,
  REGISTRY = ExtensionProvidersLoaded,
  PROVIDER_LOADED = ExtensionProvidersLoaded,
  EXTENSION_PROVIDER_UNLOAD = UnloadExtensionProviderGroup,
 }
}
