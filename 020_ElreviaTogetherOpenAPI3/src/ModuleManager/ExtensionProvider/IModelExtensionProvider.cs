/*
 * An extension provider for the model layer. It returns metadata, performer and updater
 * registrations as descriptor arrays, and returns DeltaProvider instances and property descriptors
 * directly.
 */
namespace Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider{
public interface IModelExtensionProvider: IExtensionProvider{
 Basics.MetaData[] MetaDatas {get;}
 IRegistryItemDescriptor[] Performers {get;}
 IRegistryItemDescriptor[] NodeReferenceUpdaters {get;}
 IRegistryItemDescriptor[] LinkReferenceUpdaters {get;}
 IRegistryItemDescriptor[] ReferenceCollectionUpdaters {get;}
 Elrevia.Together.OpenAPI3.Model.Extension.Update.DeltaProvider[] DeltaProviders{get;}
 IPropertyDescriptor[] Properties {get;}
}
}
