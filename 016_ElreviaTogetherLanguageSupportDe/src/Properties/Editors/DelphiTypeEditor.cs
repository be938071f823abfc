/*
 * Provides the combo editor for Delphi type names. It lists the built-in Delphi type names,
 * sorted, with each name used in both columns. A final row holds the BROWSE_MODEL key with a
 * localized label. That label is read under "type_editor.browse_model" from the resources of the
 * assembly that contains DiagramModule. The editor returns no resource provider of its own.
 */
using System;
using System.Text;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.UMLDiagrams1x.Common.Properties.Editors;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.LanguageSupport.Delphi.Properties.Editors
{
    internal class DelphiTypeEditor : ComboBoxEditor
    {
        public DelphiTypeEditor()
            : base(DelphiPropertyEditors.TYPE_EDITOR, false)
        {
        }

        /// <summary>
        /// This is the key of the extra last row, kept apart from the type names.
        /// </summary>
        internal static readonly String BROWSE_MODEL = "$browse_model";
        private static readonly String[] TYPES = { "Integer", "Cardinal", 
                                                    "ShortInt", "SmallInt", "LongInt", "Int64",
                                                    "Byte", "Word", "LongWord",
                                                    "Char", "AnsiChar", "WideChar",
                                                    "Boolean", "ByteBool", "LongBool", "WordBool",
                                                    "Real", "Real48", "Single", "Double", "Extended", "Comp", "Currency",
                                                    "String", "ShortString", "WideString", "AnsiString"
                                                 };

        protected override string[,] GetData()
        {

            // The shared static array is sorted in place with the default string comparer. After
            // the first call it is already in order.
            Array.Sort(TYPES);

            // There are 27 type names, so the table has 28 rows and the browse row sits at index
            // 27, after all sorted names.
            String[,] retVal = new String[TYPES.Length + 1, 2];
            for (int i = 0; i < TYPES.Length; i++)
            {
                retVal[i, 0] = TYPES[i];
                retVal[i, 1] = TYPES[i];
            }
            retVal[TYPES.Length, 0] = BROWSE_MODEL;
            retVal[TYPES.Length, 1] = Elrevia.Together.OpenAPI3.Resources.ResourcesAccess.ResManager.AssemblyResourceProvider(typeof(Elrevia.Together.UMLDiagrams1x.DiagramClass.DiagramModule).Assembly).GetString("type_editor.browse_model");
            return retVal;
        }

        protected override IResProvider GetResourceProvider()
        {
            return null;
        }
    }
}
