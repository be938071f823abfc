/*
 * Offers attribute stereotypes in a combo box editor. GetData lists three rows of stored value and
 * resource key (external, event and property), and the keys are resolved through the core resource
 * provider.
 */
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.DiagramClass.Properties
{
    public class AttributeStereotypeEditor : ComboBoxEditor
    {
        public AttributeStereotypeEditor()
            : base( /* NOI18N */"$editor.attribute.stereotype", false)
        {
        }

        override protected string[,] GetData()
        {
            string[,] result;
            // Column 0 is the stored value and column 1 the resource key; the row count fixed here
            // must match the number of rows filled.
            string[,] data = new string[3, 2];
            data[0, 0] = /* NOI18N */"external";
            data[0, 1] = /* NOI18N */"Stereotype.external";
            data[1, 0] = /* NOI18N */"event";
            data[1, 1] = /* NOI18N */"Stereotype.event";
            data[2,0] = "property";
            data[2,1] = "Stereotype.property";
            result = data;
            return result;
        }

        override protected IResProvider GetResourceProvider()
        {
            return ResourcesAccess.ResManager.CoreResourceProvider();
        }
    }
}
