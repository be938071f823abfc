/*
 * Adjusts how statement block properties are edited and read. CanSetValue blocks editing of the
 * statement expression for default, else, finally and try blocks, and defers every other property
 * to the base rules. GetValue maps the loop types do_while and loop_while to while_post and while,
 * and writes the new value back into the design element as it reads.
 */
using Elrevia.Together.DiagramInteraction.Util;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DiagramInteraction.ModelPerformers
{
    public class StatementPropertyPerformer : PropertiesPerformer
    {
        protected override bool CanSetValue(Element element, string propName, string propValue, Element template)
        {
            bool canSetValue = true;

            Entity statement = InteractionModelUtil.GetEntity(element);

            switch (propName)
            {
                case "@StatementExpression":
                    // Any other type, including null, matches no case and falls through, so the
                    // expression stays editable.
                    string type = statement.getPropertyValue("@StatementType");
                    switch(type)
                    {
                        case "default":
                        case "else":
                        case "finally":
                        case "try":
                            return false;
                    }
                    break;               

                default:
                    canSetValue = base.CanSetValue(element, propName, propValue, template);
                    break;
            }

            return canSetValue;
        }

        protected override string GetValue(Element element, string propName)
        {
            string value = null;

            Entity statement = InteractionModelUtil.GetEntity(element);

            IDSElement properties;

            switch (propName)
            {
                //Changes the way properties for loops are saved into the diagram.
                case "@StatementType":                    
                    value = base.GetValue(element, propName);

                    // Reading has a side effect: a matching old loop name is rewritten in the
                    // DSElement, so later reads get the new name from the base directly.
                    properties = DMPerformerUtil.FindDSElement(element);

                    if ("do_while".Equals(value))
                    {
                        properties.setProperty("@StatementType", "while_post");
                        return "while_post";
                    }

                    if ("loop_while".Equals(value))
                    {
                        properties.setProperty("@StatementType", "while");
                        return "while";
                    }
                    
                    // Every other statement type is returned exactly as the base reported it.
                    break;

                default:
                    value = base.GetValue(element, propName);
                    break;
            }

            return value;
        }
    }
}
