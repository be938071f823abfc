/*
 * Combo box editor for read/write access offering readonly, writeonly and read and write. Its
 * resource keys are resolved through the caller resource provider, not the core one the stereotype
 * editors use.
 */
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.DiagramClass.Properties
{
    class RWAccessEditor : ComboBoxEditor
    {
        public RWAccessEditor() : base( /* NOI18N */"$editor.rw_access", true)
        {
        }

        override protected string[,] GetData()
        {
            string[,] result;
            string[,] data = new string[3, 2];
            data[0, 0] = /* NOI18N */"readonly";
            data[0, 1] = /* NOI18N */"rwaccess.read_only";
            data[1, 0] = /* NOI18N */"writeonly";
            data[1, 1] = /* NOI18N */"rwaccess.write_only";
            // This stored value contains spaces, unlike the other two.
            data[2, 0] = /* NOI18N */"read and write";
            data[2, 1] = /* NOI18N */"rwaccess.read_and_write";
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
