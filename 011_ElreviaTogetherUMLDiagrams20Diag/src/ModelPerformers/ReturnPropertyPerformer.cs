/*
 * Presents a return's properties as those of the message it answers, which is the return entity's
 * Source. Reads and writes of any property name go straight to that message.
 */
using System;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.ModelPerformers
{
    class ReturnPropertyPerformer : PropertiesPerformer
    {
        protected override string GetValue(Element element, string propName)
        {
            Entity returnEntity = ModelSearchHelper.GetEntity(element);
            Entity messageEntity = returnEntity.Source as Entity;
            return messageEntity.getPropertyValue(propName);
        }
        protected override bool CanSetValue(Element element, string sPropertyName, string propValue, Element template)
        {
            // Every value is accepted.
            return true;
        }
        protected override Property SetValue(Element element, string propName, string propValue, Element template)
        {
            // A blank or whitespace-only value is stored as null; for example "  " becomes null.
            // Other values keep their spacing, so " x " stays " x ".
            propValue = correctValue(propValue);

            Entity returnEntity = ModelSearchHelper.GetEntity(element);
            Entity messageEntity = returnEntity.Source as Entity;
            Property p = messageEntity.setPropertyValue(propName, propValue);
            (element as Elrevia.Together.OpenAPI3.Model.Extension.Cache.PropertyCache).ClearPropertyCache(propName, true);
            return p;
        }
        private string correctValue(string value)
        {
            if (value != null && value.Trim().Length == 0)
            {
                return null;
            }
            return value;
        }
    }
}
