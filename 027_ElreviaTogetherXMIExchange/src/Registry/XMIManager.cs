/*
 * Loads XMI import and export extensions into the shared registry whenever the extension
 * configuration announces a registry event. The constructor subscribes the manager to the
 * EXTENSIONS_CONFIG category, and the dispatcher then calls Notify. Notify filters for the
 * REGISTRY message and runs LoadProviders. LoadProviders walks five extension groups in a fixed
 * order (handlers, creators, updaters, info providers, export elements) and hands each provider's
 * items to the matching register method of the singleton from XMIRegistryAccess.
 */
using System;
using System.Collections;
using Elrevia.Together.OpenAPI3.Notify;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.XMIExchange.Extension;


namespace Elrevia.Together.XMIExchange.Registry {
    /// <summary>
    // implement the listener for extension manager
    /// </summary>
    public class XMIManager : INotificationListener {
        
        
        private XMIRegistry reg;
        
        /// <summary>
        // subscribe as listener
        /// </summary>
        public XMIManager() {
            // Subscribing here means the listener is live as soon as the constructor returns,
            // before any caller touches the object.
            NotificationDispatcher.Instance.SubscribeToCategory(EVENT_CATEGORY.EXTENSIONS_CONFIG, this);
        }
        
        /// <summary>
        // method of intefrace INotificationListener
        /// </summary>
        public virtual string Id {
            get {
                // Unless a subclass overrides ToString, this is Object.ToString, so every instance
                // reports the same Id: its full type name.
                return this.ToString();
            }
        }
        
        // method of the INotificationListener
        public virtual void Notify(NotificationEventArgs Args) {
            
            // The && short-circuits, so the cast of Message to EXTENSION_PROVIDER_EVENTS is only
            // attempted for EXTENSIONS_CONFIG events.
            if((EVENT_CATEGORY.EXTENSIONS_CONFIG.Equals(Args.Category) && (EXTENSION_PROVIDER_EVENTS.REGISTRY.Equals(((EXTENSION_PROVIDER_EVENTS)(Args.Message)))))) {
                this.LoadProviders();
            }
        }
        
        // loads all handlers, id's, updatres, infos, elemnents
        private void LoadProviders() {
            IEnumerator providers;
            
            
            // A null result for any group returns from the whole method, so later groups are
            // skipped; for example, a null for creators leaves updaters, infos and export elements
            // unregistered.
            providers = ExtensionManagerAccess.Manager.GetLoadedExtensions("XMI.ExtType.Import.Handlers");
            if (providers == null) {
                return;
            }
            while (providers.MoveNext()) {
                // A direct cast, so an element of another type throws InvalidCastException; null
                // elements pass the cast and are skipped by the check below.
                IXMIExtensionProvider provider = ((IXMIExtensionProvider)(providers.Current));
                if (provider != null) {
                    // All items of one provider go to the registry in a single call.
                    XMIRegistryAccess.get_Instance().registerHandlers(provider.Items());
                }
            }
            providers = ExtensionManagerAccess.Manager.GetLoadedExtensions("XMI.ExtType.Import.Creators");
            if (providers == null) {
                return;
            }
            while (providers.MoveNext()) {
                IXMIExtensionProvider provider = ((IXMIExtensionProvider)(providers.Current));
                if (provider != null) {
                    XMIRegistryAccess.get_Instance().registerCreators(provider.Items());
                }
            }
            providers = ExtensionManagerAccess.Manager.GetLoadedExtensions("XMI.ExtType.Import.Updaters");
            if (providers == null) {
                return;
            }
            while (providers.MoveNext()) {
                IXMIExtensionProvider provider = ((IXMIExtensionProvider)(providers.Current));
                if (provider != null) {
                    XMIRegistryAccess.get_Instance().registerUpdaters(provider.Items());
                }
            }
            providers = ExtensionManagerAccess.Manager.GetLoadedExtensions("XMI.ExtType.InfoProviders");
            if (providers == null) {
                return;
            }
            while (providers.MoveNext()) {
                IXMIExtensionProvider provider = ((IXMIExtensionProvider)(providers.Current));
                if (provider != null) {
                    // Info providers are registered by element info before the export elements
                    // that follow.
                    XMIRegistryAccess.get_Instance().registerXMIElementInfo(provider.Items());
                }
            }
            providers = ExtensionManagerAccess.Manager.GetLoadedExtensions("XMI.ExtType.Export.Elements");
            if (providers == null) {
                return;
            }
            while (providers.MoveNext()) {
                IXMIExtensionProvider provider = ((IXMIExtensionProvider)(providers.Current));
                if (provider != null) {
                    XMIRegistryAccess.get_Instance().registerXMIElement(provider.Items());
                }
            }
        }
    }
}
