/*
 * Opens a chooser for a single model type, as used by the browse entry of the parameter type
 * combo. The visible and selectable sets are static and shared by every instance. Types from
 * Types.TYPES are visible and selectable, while project, namespace and category diagram elements
 * are only visible.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.UMLDiagrams1x.Common.Utils;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Properties.Editors
{
    public class TypeExternalEditor : UMLDiagrams1x.Common.Properties.Editors.ChooseSingleElementEditor2
    {
        private static readonly string DIALOG_TITLE_KEY = "property.editor.choosetypedlg.title";

        public TypeExternalEditor(Element element, string propName)
            : base("$property.editor.design.type_external_editor", element, DIALOG_TITLE_KEY, 15038, propName)
        { }

        /// <summary>
        /// Static field initializers run before this body, so both sets exist when it fills them.
        /// </summary>
        static TypeExternalEditor()
        {
            VisibleElementsRegClasses.AddRange(new string[] { "mt:Project", "mt:design:Namespace", "Category_Diagram" });
            VisibleElementsRegClasses.AddRange(Types.TYPES);
            SelectableElementsRegClasses.AddRange(Types.TYPES);
        }
        static Hashset VisibleElementsRegClasses = new Hashset();

        static Hashset SelectableElementsRegClasses = new Hashset();

        protected override Hashset getVisibleRegClasses()
        {
            return VisibleElementsRegClasses;
        }

        protected override Hashset getSelectableRegClasses()
        {
            return SelectableElementsRegClasses;
        }
    }
}
