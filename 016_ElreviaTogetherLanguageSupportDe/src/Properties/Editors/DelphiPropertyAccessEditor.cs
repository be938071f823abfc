/*
 * Provides the combo editor for Delphi property access. It offers three rows that pair "get",
 * "set" and "get_set" with the read, write and read-write values from DelphiAccessValues. Its
 * resources come from ResManager.CallerResourceProvider.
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
    internal class DelphiPropertyAccessEditor : ComboBoxEditor
    {
        public DelphiPropertyAccessEditor()
            : base(DelphiPropertyEditors.PROPERTY_ACCESS, true)
        {
        }

        protected override string[,] GetData()
        {
            // A new three-row table is built on each call. Row order sets the order of the
            // choices.
            String[,] retVal = new String[3, 2] { 
                                                {"get", DelphiAccessValues.READ}, 
                                                {"set", DelphiAccessValues.WRITE}, 
                                                {"get_set", DelphiAccessValues.READ_WRITE}};
            return retVal;
        }

        protected override IResProvider GetResourceProvider()
        {
            return Elrevia.Together.OpenAPI3.Resources.ResourcesAccess.ResManager.CallerResourceProvider();
        }
    }
}
