/*
 * Combo box editor for the statement block type, registered under $editor.statementblock.type and
 * filled from InteractionModelUtil's list of statement types.
 */
using Elrevia.Together.DiagramInteraction.Util;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.DiagramInteraction.Properties
{
    public class StatementBlockTypeEditor : ComboBoxEditor
    {
        public StatementBlockTypeEditor() : base("$editor.statementblock.type", true) {}

        protected override string[,] GetData()
        {
            string[] types = InteractionModelUtil.GetStatementTypes();
            // Builds one row per type, holding the stored type value and its name from
            // GetStatementName. An empty type list gives an empty combo box.
            string[,] comboBoxItems = new string[types.Length, 2];

            for (int i = 0; i < types.Length; i++)
            {
                comboBoxItems[i, 0] = types[i];
                comboBoxItems[i, 1] = InteractionModelUtil.GetStatementName(types[i]);
            }

            return comboBoxItems;
        }

        protected override IResProvider GetResourceProvider()
        {
            // No resource provider is supplied, unlike the synchronization editor, whose labels
            // are resource keys.
            return null;
        }
    }
}
