using System;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.References;

using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

using TAccessModifier = Elrevia.Together.OpenAPI3.Model.Enums.AccessModifier;
using Attribute = Elrevia.Together.OpenAPI3.Model.Elements.Attribute;

namespace Elrevia.Together.XMIExchange.updaters {
    /// <summary>
    /// Holds only the names of updater categories; it cannot be instantiated from outside.
    /// </summary>
    public abstract class UpdateCategories {

        public const String ATTRIBUTE_TYPE_UPDATER = "SetTypesForAttributes";

        public const String PARAMETER_TYPE_UPDATER = "SetTypesForParameters";

        public const String CONST_MODIFIER_UPDATER = "SetConstForAttributes";

        public const String METHODS_PARAMS_UPDATER = "SetParametersToMethod";

        protected UpdateCategories() {
        }
    }
}
