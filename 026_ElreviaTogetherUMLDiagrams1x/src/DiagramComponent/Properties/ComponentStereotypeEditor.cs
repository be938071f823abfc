/*
 * Supplies the fixed list of choices for the component stereotype combo box registered under
 * "$editor.component.stereotype". Each row pairs the value stored in the model with a resource key
 * for the text shown to the user.
 */
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Resources;


namespace Elrevia.Together.UMLDiagrams1x.DiagramComponent.Properties
{
    public class ComponentStereotypeEditor : ComboBoxEditor
    {
        public ComponentStereotypeEditor() : base("$editor.component.stereotype", false)
        {
        }

        protected override string[,] GetData()
        {
            // Nine rows and two columns: column 0 holds the stored stereotype and column 1 the
            // resource key. Choosing "interface" makes ComponentShape draw a circle.
            string[,] data = new string[9, 2];
            data[0, 0] = "application";
            data[0, 1] = "Stereotype.application";
            data[1, 0] = "document";
            data[1, 1] = "Stereotype.document";
            data[2, 0] = "executable";
            data[2, 1] = "Stereotype.executable";
            data[3, 0] = "file";
            data[3, 1] = "Stereotype.file";
            data[4, 0] = "interface";
            data[4, 1] = "Stereotype.interface";
            data[5, 0] = "library";
            data[5, 1] = "Stereotype.library";
            data[6, 0] = "page";
            data[6, 1] = "Stereotype.page";
            data[7, 0] = "table";
            data[7, 1] = "Stereotype.table";
            data[8, 0] = "test_component";
            data[8, 1] = "Stereotype.testComponent";

            return data;
        }

        protected override IResProvider GetResourceProvider()
        {
            // Display keys are looked up in the core resources, not in the caller resources used
            // elsewhere in these files.
            return ResourcesAccess.ResManager.CoreResourceProvider();
        }
    }
}
