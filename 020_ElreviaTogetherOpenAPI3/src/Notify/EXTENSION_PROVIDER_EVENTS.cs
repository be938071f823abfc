namespace Elrevia.Together.OpenAPI3.Notify{
 /// <summary>
 /// Notification codes for extension provider loading.
 /// </summary>
 public enum EXTENSION_PROVIDER_EVENTS{
  ExtensionProvidersLoaded = 1,
  UnloadExtensionProviderGroup = 2
 }
}
