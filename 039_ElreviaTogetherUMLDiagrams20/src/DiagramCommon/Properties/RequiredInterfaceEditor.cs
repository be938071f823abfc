/*
 * Configures a link-destination chooser for required-interface links, built the same way as the
 * provided-interface editor. Static sets fix what the chooser shows and what it lets the user
 * pick. An element can be picked only if it has the interface meta type and the base check also
 * accepts it.
 */
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams1x.Common.Properties.Editors;

namespace Elrevia.Together.UMLDiagrams20.DiagramCommon.Properties
{
    class RequiredInterfaceEditor: ChooseLinkDestinationsEditor
    {
        const string DIALOG_TITLE_KEY = "property.editor.implementsdlg.title";
        private static Hashset VisibleElementsRegClasses;
        private static Hashset SelectableElementsRegClasses;
        
        static RequiredInterfaceEditor()
        {
            VisibleElementsRegClasses = new Hashset();
            SelectableElementsRegClasses = new Hashset();
            SelectableElementsRegClasses.AddRange(new string[] { "rc:design:Interface20" });
            VisibleElementsRegClasses.AddRange(new string[]{"rc:design:Interface20",
                "Project", "rc:design:Namespace20", "Category_Diagram"});
        }
        
        /// <summary>
        /// The last argument is the same registration class under which DiagramProvider registers
        /// the required-interface link viewmap.
        /// </summary>
        public RequiredInterfaceEditor(Element element) : 
                    base ("$property.editor.common20.required_interface",
                                element, DIALOG_TITLE_KEY, 15038, "RequiredInterface20")
        {
        }

        protected override bool CanSelectElement(Element element)
        {
            bool res = false;
            // This is an exact, case-sensitive string comparison. Any other meta type yields false
            // and skips the base check.
            if (element.getMetaInfo().TheMetaType == "mt:design:Interface")
            {
                res = base.CanSelectElement(element);
            }

            return res;
        }
        
        /// <summary>
        /// Returns the shared static set itself rather than a copy, so changing it would affect
        /// every instance.
        /// </summary>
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
