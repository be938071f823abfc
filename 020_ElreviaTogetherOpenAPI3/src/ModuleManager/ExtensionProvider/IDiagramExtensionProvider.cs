/*
 * An extension provider that contributes diagram registrations: viewmaps, satellite viewmaps,
 * decorators, tool, layout and toolbar item factories, handlers, updaters, config option setters
 * and handlers, inplace editors and filters.
 */
namespace Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider{
public interface IDiagramExtensionProvider: IExtensionProvider{
 /// <summary>
 /// All thirteen properties share the IRegistryItemDescriptor array type, so a consumer can walk
 /// every list the same way.
 /// </summary>
 IRegistryItemDescriptor[] Viewmaps{get;}
 IRegistryItemDescriptor[] SatelliteViewmaps{get;}
 IRegistryItemDescriptor[] Decorators{get;}
 IRegistryItemDescriptor[] ToolFactories{get;}
 IRegistryItemDescriptor[] DiagramHandlers{get;}
 IRegistryItemDescriptor[] DiagramViewHandlers{get;}
 IRegistryItemDescriptor[] PostDiagramUpdaters{get;}
 IRegistryItemDescriptor[] ConfigOptionSetters{get;}
 IRegistryItemDescriptor[] ConfigOptionHandlers{get;}
 IRegistryItemDescriptor[] InplaceEditors{get;}
 IRegistryItemDescriptor[] LayoutFactories{get;}
 IRegistryItemDescriptor[] Filters{get;}  
 IRegistryItemDescriptor[] ToolbarItemFactories{get;}  
}
}
