/*
 * Presents an operation's Parameter children as one editable "$Params" string and, under
 * "$Parameters", as one property per parameter. GetValue joins each parameter into a "direction
 * name:type[multiplicity]=default" piece, with pieces separated by ", ". SetValue deletes every
 * Parameter child and recreates them from InplaceParser.ParseParameterString. CanSetValue vetoes
 * strings that InplaceParser.NormalizeParameters rejects. Properties hands out either the joined
 * string or ParamsPropertyAdapter wrappers, whose sub-properties are a read-only view of the
 * wrapped parameter.
 */
using System;
using System.Collections;
using System.Text;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.Utils;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Properties {
    /// <summary>
    /// Parameter order follows the owning entity's child enumeration in every method below.
    /// </summary>
    class ParametersPropertyPerformer : PropertyPerformer {
        /// <summary>
        /// Wraps a single Parameter child as a "$Parameters" property. It always reports itself
        /// writable and accepts any value, leaving validation to the parser inside setValue.
        /// </summary>
        internal class ParamsPropertyAdapter : Property {
            private Entity myParameter = null;
            /// <summary>
            /// The owning element, which getElement returns instead of the parameter.
            /// </summary>
            private Element myElement = null;

            public ParamsPropertyAdapter(Entity parameter, Element element) {
                myParameter = parameter;
                myElement = element;
            }

            public String getName() {
                return "$Parameters";
            }

            /// <summary>
            /// Formats the wrapped parameter the same way as one GetValue piece, but keeps the
            /// trailing ", " because no joining step follows.
            /// </summary>
            public String getValue() {
                StringBuilder builder = new StringBuilder();
                String direction = myParameter.getPropertyValue("@direction");
                // Only the exact string "undefined" suppresses the direction prefix.
                if (direction != "undefined") {
                    builder.Append(InplaceParser.GetDisplayDirection(direction));
                    builder.Append(" ");
                }
                builder.Append(myParameter.getPropertyValue("$name"));
                builder.Append(":");
                builder.Append(myParameter.getPropertyValue("$shortType"));
                String multi = myParameter.getPropertyValue("@multiplicity");
                // Blank multiplicity and default values are dropped, so a parameter "x" of short
                // type "int" with neither renders as "x:int, ".
                if (multi != null && multi.Trim().Length > 0) {
                    builder.Append("[");
                    builder.Append(multi);
                    builder.Append("]");
                }
                String defValue = myParameter.getPropertyValue("defaultValue");
                if (defValue != null && defValue.Trim().Length > 0) {
                    builder.Append("=");
                    builder.Append(defValue);
                }
                builder.Append(", ");
                return builder.ToString();
            }

            public bool isWritable() {
                return true;
            }

            public bool canSetValue(String newValue) {
                return true;
            }

            /// <summary>
            /// Every parsed entry is written onto the same parameter, so for "a:int, b:String" the
            /// entry b of type String is what remains; null or blank input changes nothing.
            /// </summary>
            public void setValue(String newValue) {
                try {
                    if (newValue != null && newValue.Trim().Length > 0) {
                        InplaceParser.IParameter[] parsedParams = InplaceParser.ParseParameterString(newValue);
                        for (int i = 0; i < parsedParams.Length; i++) {
                            myParameter.setPropertyValue("$name", parsedParams[i].ParamName);
                            myParameter.setPropertyValue("$typeName", parsedParams[i].ParamType);
                            myParameter.setPropertyValue("@multiplicity", parsedParams[i].Multiplicity);
                            myParameter.setPropertyValue("defaultValue", parsedParams[i].Default);
                            myParameter.setPropertyValue("@direction", parsedParams[i].Direction);
                        }
                    }
                } catch (Exception e) {
                    DebugMonitor.TraceException(this, e);
                }
            }

            /// <summary>
            /// Sub-properties come from PropertyMapImpl, so callers can read the parameter's
            /// properties but cannot change them through this map.
            /// </summary>
            public PropertyMap getSubproperties() {
                return new PropertyMapImpl(myParameter);
            }

            public Element getElement() {
                return myElement;
            }

            /// <summary>
            /// Reads delegate straight to the parameter, every write or add is refused with false
            /// or null, and every property reports read-only.
            /// </summary>
            private class PropertyMapImpl : PropertyMap {
                private Entity myParameter = null;
                public PropertyMapImpl(Entity parameter) {
                    myParameter = parameter;
                }

                public String getPropertyValue(String propertyName) {
                    return myParameter.getPropertyValue(propertyName);
                }

                public Property getProperty(String propertyName) {
                    return myParameter.getProperty(propertyName);
                }

                public bool hasProperty(String propertyName) {
                    return myParameter.hasProperty(propertyName);
                }

                public bool hasPropertyValue(String propertyName, String propertyValue) {
                    return myParameter.hasPropertyValue(propertyName, propertyValue);
                }

                public PropertyEnumeration properties() {
                    return myParameter.properties();
                }

                public ICollection propertyNames() {
                    return myParameter.propertyNames();
                }

                public PropertyEnumeration properties(String propertyName) {
                    return myParameter.properties(propertyName);
                }

                public bool canSetPropertyValue(String propertyName, String propertyValue) {
                    return false;
                }

                public Property setPropertyValue(String propertyName, String propertyValue) {
                    return null;
                }

                public bool canAddProperty(String propertyName, String propertyValue) {
                    return false;
                }

                public Property addProperty(String propertyName, String propertyValue) {
                    return null;
                }

                public bool IsPropertyReadOnly(String propertyName) {
                    return true;
                }
            }
        }

        /// <summary>
        /// The default constructor binds the "$Params" name that Properties also uses when it
        /// builds the joined value.
        /// </summary>
        public ParametersPropertyPerformer() : base("$Params") {
        }

        public ParametersPropertyPerformer(String propName) : base(propName) {
        }

        /// <summary>
        /// Example: parameters x of short type "int" and y of short type "String" with multiplicity
        /// "*" and default "null", both with direction "undefined", give "x:int, y:String[*]=null".
        /// Non-Parameter children are skipped, and a non-entity yields "".
        /// </summary>
        protected override String GetValue(Element element, String propName) {
            StringBuilder builder = new StringBuilder();
            Entity entity = element as Entity;
            if (entity != null) {
                EntityEnumeration children = entity.childEntities();
                while (children.hasMoreElements()) {
                    Entity child = children.next();
                    if ("Parameter" == child.getUniqueName().getMetaclass()) {
                        String direction = child.getPropertyValue("@direction");
                        if (direction != "undefined") {
                            builder.Append(InplaceParser.GetDisplayDirection(direction));
                            builder.Append(" ");
                        }
                        builder.Append(child.getPropertyValue("$name"));
                        builder.Append(":");
                        builder.Append(child.getPropertyValue("$shortType"));
                        String multi = child.getPropertyValue("@multiplicity");
                        if (multi != null && multi.Trim().Length > 0) {
                            builder.Append("[");
                            builder.Append(multi);
                            builder.Append("]");
                        }
                        String defValue = child.getPropertyValue("defaultValue");
                        if (defValue != null && defValue.Trim().Length > 0) {
                            builder.Append("=");
                            builder.Append(defValue);
                        }
                        builder.Append(", ");
                    }
                }
                // With no Parameter children nothing was appended, so this guard keeps Remove from
                // a negative index and "" is returned.
                if (builder.Length > 0) {
                    // Remove last two chars: ", "
                    builder.Remove(builder.Length - 2, 2);
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Replaces rather than merges: all existing Parameter children are deleted first, so null
        /// or blank input leaves the operation with none. The element must also implement
        /// PropertyCache, since its cache is cleared through a cast after the rebuild.
        /// </summary>
        protected override Property SetValue(Element element, String propName, String propValue, Element template) {
            Entity entity = element as Entity;
            if (entity != null) {
                EntityEnumeration children = entity.childEntities();
                while (children.hasMoreElements()) {
                    Entity child = children.next();
                    if ("Parameter" == child.getUniqueName().getMetaclass()) {
                        child.delete();
                    }
                }
                if (propValue != null && propValue.Trim().Length > 0) {
                    InplaceParser.IParameter[] parsedParams = InplaceParser.ParseParameterString(propValue);
                    for (int i = 0; i < parsedParams.Length; i++) {
                        // If createChildEntity returns null, that parsed entry is skipped and lost
                        // without an error.
                        Entity newParam = entity.createChildEntity("Parameter", null);
                        if (newParam != null) {
                            newParam.setPropertyValue("$name", parsedParams[i].ParamName);
                            newParam.setPropertyValue("$typeName", parsedParams[i].ParamType);
                            newParam.setPropertyValue("@multiplicity", parsedParams[i].Multiplicity);
                            newParam.setPropertyValue("defaultValue", parsedParams[i].Default);
                            newParam.setPropertyValue("@direction", parsedParams[i].Direction);
                        }
                    }
                }
            }
            ((PropertyCache)element).ClearPropertyCache(null, true);
            // The returned adapter carries the input string as given, not a normalized or re-read
            // value.
            return new PropertyAdapter(propName, propValue, element);
        }

        /// <summary>
        /// Null or blank input passes, which lets SetValue clear all parameters. Otherwise the
        /// trimmed text must normalize, and a ParseException is rethrown as a VetoException rather
        /// than reported as false.
        /// </summary>
        protected override bool CanSetValue(Element element, String propName, String propValue, Element template) {
            bool canSet = true;
            if (propValue != null && propValue.Trim().Length > 0) {
                try {
                    InplaceParser.NormalizeParameters(propValue.Trim());
                } catch (ParseException e) {
                    canSet = false;
                    throw new VetoException(e);
                }
            }
            return canSet;
        }

        /// <summary>
        /// "$Parameters" yields one ParamsPropertyAdapter per Parameter child, and "$Params" yields
        /// one adapter holding the joined string. Any other name, or a non-entity, yields an empty
        /// enumeration.
        /// </summary>
        protected override PropertyEnumeration Properties(Element element, String propName) {
            ArrayList properties = new ArrayList();

            Entity entity = element as Entity;
            if (entity != null) {
                if (propName == "$Parameters") {
                    EntityEnumeration children = entity.childEntities();
                    while (children.hasMoreElements()) {
                        Entity child = children.next();
                        if ("Parameter" == child.getUniqueName().getMetaclass()) {
                            properties.Add(new ParamsPropertyAdapter(child, element));
                        }
                    }
                } else if (propName == "$Params") {
                    // Uses the performer's PropertyName, so the adapter is named after the
                    // constructor's property even though only "$Params" reaches this branch.
                    properties.Add(new PropertyAdapter(PropertyName, GetValue(element, PropertyName), element));
                }
            }

            return EnumerationConverter.CreatePropertyEnumeration(properties);
        }
    }
}
