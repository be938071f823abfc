/*
 * Converts between a component's name label text and its model properties. For display it writes
 * "name:type", and it splits edited text back into stereotype, name and type.
 */
using System;
using System.Text;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.DiagramComponent.Shapes
{
    public class ComponentTranslator
    {

        public static string getDisplayString(Entity entity)
        {
            StringBuilder builder = new StringBuilder();
            string nameValue = entity.getPropertyValue("$name");
            string typeValue = entity.getPropertyValue("$type");

            // A blank or missing type adds no colon: name "Core" with type "lib" shows "Core:lib",
            // and with a blank type just "Core".
            builder.Append(nameValue);
            if (typeValue != null && typeValue.Trim().Length != 0)
            {
                builder.Append(":" + typeValue);
            }
            return builder.ToString();
        }

        public static void parseDisplayString(string display, Reference reference)
        {
            // Split always yields at least one part, so the name is always written. For example,
            // "Core : lib" sets the name "Core" and the type "lib", and anything after a second
            // colon is ignored.
            string[] stringSplit = display.Split(new char[] { ':' });
            if (stringSplit.Length > 0)
            {
                string namePart = stringSplit[0];
                if (InplaceUtils.stereotypeIsPresent(namePart))
                {
                    string[] nameNstereo = InplaceUtils.getNameAndStereotype(namePart);
                    InplaceUtils.setPropertyValue(reference, "@stereotype", nameNstereo[0]);
                    namePart = nameNstereo[1];
                }
                InplaceUtils.setPropertyValue(reference, "$name", namePart.Trim());
            }
            // Text without a colon leaves "$type" as it was.
            if (stringSplit.Length > 1)
            {
                InplaceUtils.setPropertyValue(reference, "$type", stringSplit[1].Trim());
            }
        }
    }
}
