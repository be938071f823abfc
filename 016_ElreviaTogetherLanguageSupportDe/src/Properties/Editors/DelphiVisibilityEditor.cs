/*
 * Provides the combo editor for Delphi member visibility. It offers six rows that pair a keyword
 * with a value from DelphiVisibility, in order from public to private. FRIEND and PROTECTED_FRIEND
 * are not among these rows. Resources come from ResManager.CallerResourceProvider.
 */
using System;

using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.UMLDiagrams1x.Common.Properties.Editors;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.LanguageSupport.Delphi.Properties.Editors
{
    class DelphiVisibilityEditor : ComboBoxEditor
    {
        public DelphiVisibilityEditor()
            : base(DelphiPropertyEditors.DELPHI_VISIBILITY, true)
        {
        }

        protected override string[,] GetData()
        {
            // Row order sets the order of the choices: public, published, protected internal,
            // protected, internal, private.
            String[,] retVal = new String[,] { 
                                            {"public", DelphiVisibility.PUBLIC},
                                            {"published", DelphiVisibility.PUBLISHED},
                                            {"protected internal", DelphiVisibility.PROTECTED_INTERNAL},
                                            {"protected", DelphiVisibility.PROTECTED},
                                            {"internal", DelphiVisibility.INTERNAL},
                                            {"private", DelphiVisibility.PRIVATE}
                                            };
            return retVal;
        }

        protected override IResProvider GetResourceProvider()
        {
            return Elrevia.Together.OpenAPI3.Resources.ResourcesAccess.ResManager.CallerResourceProvider();
        }
    }
}
