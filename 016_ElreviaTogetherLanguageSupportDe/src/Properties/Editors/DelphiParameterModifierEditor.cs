/*
 * Provides the combo editor for Delphi parameter modifiers. Its choice table comes from
 * DelphiParams2Editor.getParameterModifiers for the given entity: the three built-in modifiers
 * followed by any modifiers declared on the entity. Because one parameter can carry several
 * modifiers, its converter splits a value into tokens and converts each one through the base combo
 * conversion. It then joins the results with single spaces.
 */
using System;

using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Inspector.Basics;

using Elrevia.Together.UMLDiagrams1x.Common.Properties.Editors;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.Properties.Editors.Parameters;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.LanguageSupport.Delphi.Properties.Editors
{
    internal class DelphiParameterModifierEditor : ParameterModifierEditor
    {
        public DelphiParameterModifierEditor(Entity e)
            : base(DelphiPropertyEditors.PARAMETER_MODIFIER)
        {
            // The table is computed once per editor instance, so modifiers that the entity gains
            // later appear only in a new editor.
            data = DelphiParams2Editor.getParameterModifiers(e);
        }

        private string[,] data;

        protected override string[,] GetData()
        {
            return data;
        }

        protected override Elrevia.Together.OpenAPI3.Inspector.IPropertyValueConverter createConverter()
        {
            return new ValueConverter(this);
        }

        /// <summary>
        /// Extends the base combo converter so that a value holding several modifiers is converted
        /// token by token instead of as one entry.
        /// </summary>
        class ValueConverter : ComboBoxEditor.ComboBoxConverter
        {
            public ValueConverter(ComboBoxEditor cbe) : base(cbe) { }

            public override string ConvertFromDisplayValue(string displayValue)
            {
                if (displayValue == null)
                {
                    return base.ConvertFromDisplayValue(displayValue);
                }
                // The value is split on both spaces and commas, so "a b" and "a,b" give the same
                // tokens. Each converted token is followed by a space, and the trailing space is
                // trimmed at the end.
                string ds = displayValue.Trim();
                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                foreach (string dv in ds.Split(new char[] { ' ', ',' }))
                {
                    string cf = base.ConvertFromDisplayValue(dv);
                    builder.Append(cf);
                    builder.Append(' ');
                }
                return builder.ToString().Trim();
            }

            public override string ConvertToDisplayValue(string val)
            {
                if (val == null)
                {
                    return base.ConvertToDisplayValue(val);
                }
                string vs = val.Trim();
                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                foreach (string v in vs.Split(new char[] { ' ', ','}))
                {
                    string[] dcts = base.ConvertToDisplayValue(v).Split(new char[] { ' ' });
                    foreach (string dct in dcts)
                    {
                        // A display token is appended only if it is not already in the output, so
                        // repeated modifiers collapse. For example, tokens that convert to "x",
                        // "y", "x" produce "x y".
                        if (Array.IndexOf(builder.ToString().Split(new char[] { ' ' }), dct) == -1)
                        {
                            builder.Append(dct);
                            builder.Append(' ');
                        }
                    }
                }
                return builder.ToString().Trim();
            }
        }
    }
}
