/*
 * Declares a provider whose Items method returns an array of registry item descriptors.
 */
namespace Elrevia.Together.XMIExchange.Extension
{
   public interface IXMIExtensionProvider 
   {
      Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider.IRegistryItemDescriptor[]
         Items();
   }
}
