/*
 * Wraps a registry item together with descriptors, read by index or as an array starting at
 * startIndex.
 */
namespace Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider{
 public interface IRegistryItemDescriptor{
  object getDescriptor(int index);
  object[] getDescriptors(int startIndex);
  object RegistryItem { get; }
 }
}
