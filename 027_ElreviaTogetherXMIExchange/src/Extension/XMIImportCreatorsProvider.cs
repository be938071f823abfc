using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.XMIExchange.creators;
using Elrevia.Together.XMIExchange.Registry;

namespace Elrevia.Together.XMIExchange.Extension {
    /// @cond doc_ignore_cond
    /// <summary>Class providing the XMI object creators of a given XMI group to the exchange mechanizm.
    ///
    /// <p>&nbsp;</p><b>Important Note for Tool Programmers:</b> This class has been introduced to extend <i>Together</i> functionality. From the backward
    ///    compatibility point of view such an extension requires modifications in the used OpenAPI. However, such an extension is possible only
    ///    for the <i>Together</i> version 2006.01. Thus in the current version 2006.01 the OpenAPI is not so clean as usual but it should
    ///    not harm any <i>Together</i> customization made with version 2006.01.
    /// </summary>
    /// @endcond doc_ignore_cond
    public class XMIImportCreatorsProvider : XMIExtensionProviderBase {
        /// <summary>The list of supported creators of concrete XMI group. The group is given as parameter in constructor.
        /// For each creator only basic information are added that anyway assure the successful import.
        /// @param group The name of the XMI group
        /// </summary>
        public XMIImportCreatorsProvider( string group ) : base( XMIExtensionProviderType.EXCH_IMPORT_CREATORS, group ) {
            // The first argument is the import pass: packages are created in pass "1", nodes,
            // members and diagrams in pass "2", links and association ends in pass "3", and
            // references in passes "3" and "4", so containers exist before the elements placed in
            // them and links come after the nodes they connect.
            addcreator( "1", "Package", null, null, new PackageCreator() );
            addcreator( "2", "Node", null, null, new NodesCreator() );
            // Classes get one creator per language: the design language has its own, while C#,
            // VB.NET, Delphi and C++ share one class creator type.
            addcreator( "2", "Node", "xmi:class", null, LANGUAGES.DESIGN, new ClassCreatorDesign() );
            addcreator( "2", "Node", "xmi:class", null, LANGUAGES.CSHARP, new ClassCreatorSC() );
            addcreator( "2", "Node", "xmi:class", null, LANGUAGES.VBNET, new ClassCreatorSC() );
            addcreator( "2", "Node", "xmi:class", null, LANGUAGES.DELPHI, new ClassCreatorSC() );
            addcreator( "2", "Node", "xmi:class", null, LANGUAGES.CPP, new ClassCreatorSC() );
            // Operation creators differ for every language, unlike classes and attributes, where
            // several languages share one creator type.
            addcreator( "2", "Member", "xmi:operation", null, LANGUAGES.DESIGN, new OperationCreatorDesign() );
            addcreator( "2", "Member", "xmi:operation", null, LANGUAGES.CSHARP, new OperationCreatorCS() );
            addcreator( "2", "Member", "xmi:operation", null, LANGUAGES.VBNET, new OperationCreatorVB() );
            addcreator( "2", "Member", "xmi:operation", null, LANGUAGES.DELPHI, new OperationCreatorDelphi() );
            addcreator( "2", "Member", "xmi:operation", null, LANGUAGES.CPP, new OperationCreatorCpp() );
            // Attribute creators are registered only for a class parent and only for the four
            // programming languages; no design language entry is registered for them.
            addcreator( "2", "Member", "xmi:attribute", "xmi:class", LANGUAGES.CSHARP, new AttributesCreatorSC() );
            addcreator( "2", "Member", "xmi:attribute", "xmi:class", LANGUAGES.VBNET, new AttributesCreatorSC() );
            addcreator( "2", "Member", "xmi:attribute", "xmi:class", LANGUAGES.DELPHI, new AttributesCreatorSC() );
            addcreator( "2", "Member", "xmi:attribute", "xmi:class", LANGUAGES.CPP, new AttributesCreatorSC() );
            // The general member and other entries with no element, parent or language follow the
            // specific ones; which entry wins when several match is decided by the registry, not
            // here.
            addcreator( "2", "Member", null, null, new NodesCreator() );
            addcreator( "2", "Other", null, null, new StubCreator() );
            addcreator( "2", "Diagram", null, null, new StubCreator() );
            addcreator( "3", "Link", null, null, new LinksCreator() );
            // Message links get a stub creator in pass "3", separate from the general link creator
            // above.
            addcreator( "3", "Link", "xmi:message", null, new StubCreator() );
            addcreator( "3", "Other", "xmi:association_end", "xmi:association_class", new AssociationEndsCreator() );
            addcreator( "3", "Reference", null, null, new ReferenceCreator() );
            // The reference creator is registered for both pass "3" and pass "4", so references
            // are handled in both passes.
            addcreator( "4", "Reference", null, null, new ReferenceCreator() );
        }

        /// <summary>Adds given XMI creator information into the provider list.
        /// @param pass The defined pass where the creator should be used
        /// @param category The type of creator
        /// @param element The XMI element representation for which the creator handler should be used
        /// @param parent The parent of the given XMI element representation
        /// @param creator The definition of the XMI creator
        /// </summary>
        public virtual void addcreator( string pass, string category, string element, string parent, IXMIElementCreator creator ) {
            // Language is passed as null, so creators registered this way carry no language in
            // their entry.
            addcreator( pass, category, element, parent, null, creator );
        }

        /// <summary>Adds given XMI creator information into the provider list.
        /// @param pass The defined pass where the creator should be used
        /// @param category The type of creator
        /// @param element The XMI element representation for which the creator handler should be used
        /// @param parent The parent of the given XMI element representation
        /// @param lang The language for which the given creator should be used
        /// @param creator The definition of the XMI creator
        /// </summary>
        public virtual void addcreator( string pass, string category, string element, string parent, string lang, IXMIElementCreator creator ) {
            // The field order pass, category, element, parent, language, creator forms the
            // registry entry, and the same creator type may appear in several entries.
            addItem( new RegistryItemDescriptor( new object[] { pass, category, element, parent, lang, creator } ) );
        }
    }
}
