/*
 * Configures a link-destination chooser for provided-interface links. Shared static sets decide
 * which registration classes the chooser shows and which ones the user can pick. An element can be
 * picked only if it has the interface meta type and the base check also accepts it.
 */
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams1x.Common.Properties.Editors;

namespace Elrevia.Together.UMLDiagrams20.DiagramCommon.Properties
{
    class ProvidedInterfaceEditor: ChooseLinkDestinationsEditor
    {
        const string DIALOG_TITLE_KEY = "property.editor.implementsdlg.title";
        /// <summary>
        /// Holds the shown classes: the interface class plus the project, namespace and
        /// category-diagram containers. Every instance shares this set.
        /// </summary>
        private static Hashset VisibleElementsRegClasses;
        private static Hashset SelectableElementsRegClasses;
        
        static ProvidedInterfaceEditor()
        {
            VisibleElementsRegClasses = new Hashset();
            SelectableElementsRegClasses = new Hashset();
            // Only interfaces can be picked. The other visible classes are shown but cannot be
            // chosen.
            SelectableElementsRegClasses.AddRange(new string[] { "rc:design:Interface20" });
            VisibleElementsRegClasses.AddRange(new string[]{"rc:design:Interface20",
                "Project", "rc:design:Namespace20", "Category_Diagram"});
        }
        
        public ProvidedInterfaceEditor(Element element) : 
                    base ("$property.editor.common20.provided_interface",
                                element, DIALOG_TITLE_KEY, 15038, "ProvidedInterface20")
        {
        }
        
        protected override bool CanSelectElement(Element element)
        {
            bool res = false;
            // The comparison is exact. Any other meta type returns false, and the base check is
            // not consulted.
            if (element.getMetaInfo().TheMetaType == "mt:design:Interface")
            {
                res = base.CanSelectElement(element);
            }

            return res;
        }
        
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
