/*
 * Edits a lifeline's decomposition, which is either a link resolved by InteractionModelHelper or a
 * quoted free-text name. GetValue prefers the linked decomposition name; otherwise it returns the
 * stored text, trimmed of spaces and quotes and wrapped in one pair of single quotes. SetValue
 * strips the quotes before trying to link. On success it clears the stored text and returns no
 * Property; otherwise the stripped text is stored.
 */
using System;
using System.Text;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.ModelBasics.DesignPerformers;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils
{
    class LifelineDecompositionPropertyPerformer : PropertiesPerformer
    {
        protected override string GetValue(Element element, string propName)
        {
            Entity lifeline = ModelSearchHelper.GetEntity(element);
            string value = InteractionModelHelper.GetDecompositionName(lifeline); 
            if (value == null) 
            {
                value = base.GetValue(element, propName);
                if (value != null)
                {
                    value = value.Trim(new char[] { ' ', '\'' });
                    if (value.Length > 0)
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.Append("'").Append(value).Append("'");
                        value = sb.ToString();
                    }
                }
             }
            return value;
        }

        protected override Property SetValue(Element element, string propName, string propValue, Element template)
        {
            Entity lifeline = ModelSearchHelper.GetEntity(element);
            if (propValue != null)
            {
                // Stripping undoes the quoting GetValue adds, so "'Sub'" is looked up and stored
                // as "Sub".
                propValue = propValue.Trim(new char[] { ' ', '\'' });
            }
            bool result = InteractionModelHelper.SetLinkToDecomposition(lifeline, propValue);
            if (!result)
            {
                return base.SetValue(element, propName, propValue, template);
            }
            else
            {
                base.SetValue(element, propName, null, template);
                return null;
            }

        }

    }
}
