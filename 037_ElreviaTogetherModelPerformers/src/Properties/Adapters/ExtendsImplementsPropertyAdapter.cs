/*
 * Exposes an inheritance link as a compound property with two sub-properties, one carrying the
 * link text and one carrying the id of the target element. The base adapter receives the property
 * name with the id as its value and no element, so only the values given to the constructor are
 * shown.
 */
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.OpenAPI3.SCI;
using Elrevia.Together.ModelBasics.DesignPerformers.Adapters;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.InternalAPI.Diagnostics;

namespace Elrevia.Together.ModelPerformers.Properties.Adapters
{
    class ExtendsImplementsPropertyAdapter : PropertyAdapter
    {
        private readonly string propertyName;
        private readonly string destinationId;
        private readonly string inheritanceText;

        public ExtendsImplementsPropertyAdapter(string propertyName, string id, string text) :
            base(propertyName, id, null)
        {
            this.propertyName = propertyName;
            destinationId = id;
            inheritanceText = text;
        }

        public override PropertyMap getSubproperties()
        {
            // Builds a new map on each call. The names array and the properties array are paired
            // by position: index 0 is the text and index 1 is the id.
            Property textMember = new PropertyAdapter(Names.EXTENDS_TEXT_PROPERTY,
                                                      inheritanceText, null);
            Property idMember = new PropertyAdapter(Names.EXTENDS_PROPERTY,
                                                      destinationId, null);

            string[] names = new string[2] { Names.EXTENDS_TEXT_PROPERTY, Names.EXTENDS_PROPERTY };
            Property[] customPropertyMembers = new Property[2] { textMember, idMember };
            PropertyMap map = new PropertyMapAdapter(names, customPropertyMembers);

            return map;
        }
    }
}
