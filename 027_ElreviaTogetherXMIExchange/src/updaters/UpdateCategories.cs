/*
 * Holds the names of updater categories as string constants. The class is abstract with a
 * protected constructor, so it only groups these names and cannot be instantiated directly.
 */
using System;

using Elrevia.Together.OpenAPI3.Model.Elements;

using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;


namespace Elrevia.Together.XMIExchange.updaters {
    public abstract class UpdateCategories {

        public const String ATTRIBUTE_TYPE_UPDATER = "SetTypesForAttributes";

        public const String PARAMETER_TYPE_UPDATER = "SetTypesForParameters";

        public const String CONST_MODIFIER_UPDATER = "SetConstForAttributes";

        public const String METHODS_PARAMS_UPDATER = "SetParametersToMethod";

        protected UpdateCategories() {
        }
    }
}
