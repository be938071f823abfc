/*
 * Registers import updaters under the extension type "XMI.ExtType.Import.Updaters" for the given
 * group. Each descriptor is the array {pass, element, parent, lang, updater}. Pass is a string "1"
 * to "4", element an "xmi:" name, parent either null or "xmi:operation", and lang either null or a
 * LANGUAGES constant. Unlike the handler table, the updater instance itself is stored, and each
 * registration creates a distinct instance.
 */
using Elrevia.Together.XMIExchange.updaters;
using Elrevia.Together.XMIExchange.Registry;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.XMIExchange.Extension
{
    /// <summary>
    /// Summary description for XMIImportUpdatersProvider.
    /// </summary>
    public class XMIImportUpdatersProvider : XMIExtensionProviderBase
    {
        /// <summary>
        /// Passes the fixed extension type key and the caller's group to the base class, then adds
        /// every entry in the order written.
        /// </summary>
        public XMIImportUpdatersProvider(string group) : base("XMI.ExtType.Import.Updaters", group)
        {
            addupdater("1", "xmi:stereotype", null, null, new SetExtendedStereotypes());
            addupdater("1", "xmi:diagram_element", null, null, new SequenceUpdater());
            addupdater("1", "xmi:multiplicity", null, null, new MultiplicityUpdater());
            // InstantiationClassEliminator is registered for C# and VB.NET in pass "1" and again
            // in pass "2" further down, as four separate instances.
            addupdater("1", "xmi:binding", null, LANGUAGES.CSHARP, new InstantiationClassEliminator());
            addupdater("1", "xmi:binding", null, LANGUAGES.VBNET, new InstantiationClassEliminator());
            // One element and pass can carry several updaters. In pass "2", xmi:attribute has one
            // entry with a null language and one for VBNET; in pass "3" it has two null-language
            // entries and one VBNET entry.
            addupdater("2", "xmi:attribute", null, null, new AttributeTypeUpdater());
            addupdater("2", "xmi:attribute", null, LANGUAGES.VBNET, new AttributeTypeUpdaterVB());
            addupdater("3", "xmi:attribute", null, null, new ConstModifierUpdater());
            addupdater("3", "xmi:attribute", null, LANGUAGES.VBNET, new AttributeInitialValueUpdaterVB());
            addupdater("3", "xmi:attribute", null, null, new AttributeInitialValueUpdater());

            // For DESIGN the parent is null, while the C#, VB.NET, Delphi and C++ parameter
            // updaters all require the parent "xmi:operation".
            addupdater("2", "xmi:parameter", null, LANGUAGES.DESIGN, new ParametersUpdaterDesign());
            addupdater("2", "xmi:parameter", "xmi:operation", LANGUAGES.CSHARP, new ParametersUpdaterCS());
            addupdater("2", "xmi:parameter", "xmi:operation", LANGUAGES.VBNET, new ParametersUpdaterVB());
            addupdater("2", "xmi:parameter", "xmi:operation", LANGUAGES.DELPHI, new ParametersUpdaterDelphi());

            addupdater("2", "xmi:parameter", "xmi:operation", LANGUAGES.CPP, new ParametersUpdaterCpp());

            // The parameter creators mirror the parameter updaters above: the same pass, element,
            // parent and language combinations, but with separate updater types.
            addupdater("2", "xmi:parameter", null, LANGUAGES.DESIGN, new MethodParametersCreatorDESIGN());
            addupdater("2", "xmi:parameter", "xmi:operation", LANGUAGES.CSHARP, new MethodParametersCreatorCS());
            addupdater("2", "xmi:parameter", "xmi:operation", LANGUAGES.VBNET, new MethodParametersCreatorVB());
            addupdater("2", "xmi:parameter", "xmi:operation", LANGUAGES.DELPHI, new MethodParametersCreatorDelphi());

            addupdater("2", "xmi:parameter", "xmi:operation", LANGUAGES.CPP, new MethodParametersCreatorCpp());

            addupdater("2", "xmi:tagged_value", null, null, new AttributeAssociatesUpdater());
            addupdater("2", "xmi:partition", null, null, new PartitionChildrenAssign());
            addupdater("2", "xmi:constructor", null, LANGUAGES.CSHARP, new ConstructorCreatorCS());
            addupdater("2", "xmi:constructor", null, LANGUAGES.VBNET, new ConstructorCreatorVB());
            addupdater("2", "xmi:constructor", null, LANGUAGES.DELPHI, new ConstructorCreatorDelphi());

            addupdater("2", "xmi:constructor", null, LANGUAGES.CPP, new ConstructorCreatorCpp());

            // Pass "3" for xmi:operation has one language-neutral updater and no language-specific
            // entries.
            addupdater("3", "xmi:operation", null, null, new MethodsNamesUpdater());
            addupdater("2", "xmi:classifier_role", null, null, new BasesUpdater());
            addupdater("2", "xmi:template_parameter", null, null, new TemplateParamsCreator());
            addupdater("2", "xmi:binding", null, LANGUAGES.CSHARP, new InstantiationClassEliminator());
            addupdater("2", "xmi:binding", null, LANGUAGES.VBNET, new InstantiationClassEliminator());
            addupdater("3", "xmi:stereotype", null, null, new StereotypesUpdater());
            addupdater("3", "xmi:tagged_value", null, null, new SetTaggedValues());
            addupdater("3", "xmi:model", null, null, new MessagesCreator());
            addupdater("3", "xmi:template_argument", null, null, new TemplateArgumentCreator());
            addupdater("4", "xmi:message", null, null, new MessageOperationUpdater());
            addupdater("4", "xmi:diagram", null, null, new SeqDiagramViewTypeUpdater());
            addupdater("4", "xmi:comment", null, null, new NoteLinkCreator());
            addupdater("4", "xmi:constraint", null, null, new ConstraintLinkCreator());
            // BindingCreatorCS and BindingCreatorVBNet are each registered in pass "3" for three
            // elements: xmi:binding, xmi:association and xmi:generalization.
            addupdater("3", "xmi:binding", null, LANGUAGES.CSHARP, new BindingCreatorCS());
            addupdater("3", "xmi:binding", null, LANGUAGES.VBNET, new BindingCreatorVBNet());
            addupdater("3", "xmi:association", null, LANGUAGES.CSHARP, new BindingCreatorCS());
            addupdater("3", "xmi:association", null, LANGUAGES.VBNET, new BindingCreatorVBNet());
            addupdater("3", "xmi:generalization", null, LANGUAGES.CSHARP, new BindingCreatorCS());
            addupdater("3", "xmi:generalization", null, LANGUAGES.VBNET, new BindingCreatorVBNet());
        }

        /// <summary>
        /// No argument is checked; any value, null included, is placed in the descriptor array in
        /// the order pass, element, parent, lang, updater.
        /// </summary>
        public virtual void addupdater(string pass, string element, string parent, string lang, IXMIElementUpdater updater)
        {
            addItem(new RegistryItemDescriptor(new object[] {pass, element, parent, lang, updater}));
        }
    }
}
