namespace Elrevia.Together.XMIExchange.Extension {
    /// <summary>Subject for extensions of XMI import/export operations. Supported extensions are:
    /// <ol>
    /// <li>Importing XMI elements and associated Together elements. If <i>XMI</i> defines new logical components
    /// that cannot be specified in <i>Together</i> then new handlers that know how to import such components should
    /// be defined in <a href="XMIExchange.Extension.html#XMIExtensionProviderType">XMIExtensionProviderType.EXCH_IMPORT_HANDLERS</a> extension
    /// and all other handlers in <a href="XMIExchange.Extension.html#XMIExtensionProviderType">XMIExtensionProviderType.EXCH_IMPORT_UPDATERS</a> extension.</li>
    /// <li>Defining of new language. For new language we have a new extension xmi element provider:
    /// <a href="XMIExchange.Extension.html#XMIExtensionProviderType">XMIExtensionProviderType.EXCH_XMIELEMENT_INFO</a></li>
    /// </ol>
    /// </summary>
    public class XMIExtensionProviderType {
        /// <summary>Importing extensions. The key for registering XMI handlers for elements of XMI defined by the corresponding XMI version</summary>
        public const string EXCH_IMPORT_HANDLERS = "XMI.ExtType.Import.Handlers";
        /// <summary>Importing extensions. The key for registering XMI creators for defining Together elements from XMI elements</summary>
        public const string EXCH_IMPORT_CREATORS = "XMI.ExtType.Import.Creators";
        /// <summary>Importing extensions. The key for registering XMI update handlers for defining updaters for XMI group and language dependent Together elements</summary>
        public const string EXCH_IMPORT_UPDATERS = "XMI.ExtType.Import.Updaters";
        /// <summary>Extensions to the set of handled XMI elements. The key for registering XMI element representations from extensions</summary>
        public const string EXCH_XMIELEMENT_INFO = "XMI.ExtType.InfoProviders";
        /// <summary>Exporting extensions. The key for registering XMI writers for writing out XMI elements</summary>
        public const string EXCH_EXPORT_WRITERS = "XMI.ExtType.Export.Writers";
        /// <summary>Exporting extensions. The key for registering Together elements that have XMI representation for supporting their export</summary>
        public const string EXCH_EXPORT_ELEMENTS = "XMI.ExtType.Export.Elements";
    }
}
