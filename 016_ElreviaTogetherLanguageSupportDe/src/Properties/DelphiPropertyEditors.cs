/*
 * Holds the editor identifiers that the Delphi combo editors pass to their base constructors and
 * that PropertyManager.GetEditor looks up; TYPE_EDITOR matches DelphiProperties.TYPE.
 */
using System;


namespace Elrevia.Together.LanguageSupport.Delphi.Properties
{
    struct DelphiPropertyEditors
    {
        public const String TYPE_EDITOR = "$editor.class.delphi.type";

        public const String PARAMETER_MODIFIER = "$editor.parameter.delphi.modifier";

        public const String DELPHI_VISIBILITY = "$editor.visibility.delphi.net";

        public const String PROPERTY_ACCESS = "$editor.property.access.delphi";
    }
}
