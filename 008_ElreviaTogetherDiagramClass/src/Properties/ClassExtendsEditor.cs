/*
 * BaseTypeEditor set up to edit a class's $ExtendsText property under the editor id
 * $editor.class.extends. The caller supplies the dialog title resource key, and the base class's
 * default CanSelectElement filter applies.
 */
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.SCI;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.InternalAPI.UI.Choosers;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.DiagramClass.Properties
{
    class ClassExtendsEditor : BaseTypeEditor
    {
        public ClassExtendsEditor(
            Element element,
            string dialogTitle) :
                base( /* NOI18N */"$editor.class.extends", element, /* NOI18N */"$ExtendsText", dialogTitle, 
                        15038)
        {
        }
    }
}
