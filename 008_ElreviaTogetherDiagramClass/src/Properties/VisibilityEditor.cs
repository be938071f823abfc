/*
 * Combo box editor offering five visibility levels (public, protected internal, protected,
 * internal and private), with keys such as visibility.protected_internal resolved through the
 * caller resource provider. Visibility2Editor stores the same values under different keys for two
 * of the rows.
 */
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.DiagramClass.Properties
{
    class VisibilityEditor : ComboBoxEditor
    {
        public VisibilityEditor() : base( /* NOI18N */"$editor.visibility", true)
        {
            
        }

        override protected string[,] GetData()
        {
            string[,] result;
            // Column 0 is what gets stored and column 1 the resource key; the first dimension must
            // equal the five rows filled.
            string[,] data = new string[5, 2];
            data[0, 0] = /* NOI18N */"public";
            data[0, 1] = /* NOI18N */"visibility.public";
            data[1, 0] = /* NOI18N */"protected internal";
            data[1, 1] = /* NOI18N */"visibility.protected_internal";
            data[2, 0] = /* NOI18N */"protected";
            data[2, 1] = /* NOI18N */"visibility.protected";
            data[3, 0] = /* NOI18N */"internal";
            data[3, 1] = /* NOI18N */"visibility.internal";
            data[4, 0] = /* NOI18N */"private";
            data[4, 1] = /* NOI18N */"visibility.private";
            result = data;
            return result;
        }

        override protected IResProvider GetResourceProvider()
        {
            IResProvider ress;
            ress = ResourcesAccess.ResManager.CallerResourceProvider();
            return ress;
        }
    }
}
