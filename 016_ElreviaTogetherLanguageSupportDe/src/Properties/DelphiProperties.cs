/*
 * Holds the string identifiers of the Delphi-specific inspector properties. TYPE has the same
 * string as DelphiPropertyEditors.TYPE_EDITOR. PARAMS2 keys both DelphiParams2Editor and
 * Params2PropertyFactory, and DelphiDelegateTypePropertyFactory passes the RETURN_TYPE string as
 * its id.
 */
namespace Elrevia.Together.LanguageSupport.Delphi.Properties
{
    struct DelphiProperties
    {
        public const string TYPE = "$editor.class.delphi.type";
        public const string RETURN_TYPE = "$editor.class.delphi.return_type";
        public const string CLASS = "$editor.class.delphi.class";
        public const string REINTRODUCE = "$editor.class.delphi.reintoduce";
        public const string FINAL = "$editor.class.delphi.final";
        public const string INITIAL = "$editor.class.delphi.initial";
        public const string PARAMS2 = "$editor.operation.delphi.params2";
        public const string DELPHI_VISIBILITY = "$property.visibility.delphi.net";
        public const string DELPHI_VISIBILITY_RO = "$property.visibility.delphi.net.ro";
        public const string PROPERTY_ACCESS = "$editor.property.delphi.access";
    }
}
