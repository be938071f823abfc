/*
 * Base for parameter registries that serve every query from two abstract hooks: the full
 * collection and a lookup by id. It filters out a fixed set of hidden ids, checks type codes on
 * lookup, reads typed values with defaults, and copies parameters from another registry. The copy
 * updates matching parameters in place and clones those the destination lacks.
 */
namespace com.elrevia.sapient.internals.core {
    using com.elrevia.sapient.core;
    using System;
    using System.Collections;
    using System.Collections.Generic;

    [System.Serializable]
    public abstract class AbstractParameterRegestry : IParameterRegistry {
        protected internal abstract ICollection getCollection();

        protected internal abstract IParameter getParameter(System.String id);

        public abstract System.Object Clone();

        public abstract bool addParameter(com.elrevia.sapient.core.IParameter param1);

        public abstract void clear();

        public abstract bool removeParameter(System.String param1);

        /// <summary>
        /// Returns parameters in collection order. Unless includeHidden is set, it drops the six
        /// ids named below. Each parameter's Id must be non-null, since Equals is called on it.
        /// </summary>
        public com.elrevia.sapient.core.IParameter[] getParameters(bool includeHidden) {
            List<IParameter> list = new List<IParameter>();
            foreach (IParameter param in getCollection()) {
                System.String id = param.Id;
                if (includeHidden || (!id.Equals("enabled") && !id.Equals("language") && !id.Equals("filter-out") && !id.Equals("message-out") && !id.Equals("declaration-level") && !id.Equals("use-dataflow"))) {
                    list.Add(param);
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// A negative type accepts any type. Otherwise the found parameter must have exactly that
        /// type code, and a mismatch gives null as if absent.
        /// </summary>
        public com.elrevia.sapient.core.IParameter getParameter(System.String id, int type) {
            com.elrevia.sapient.core.IParameter result = getParameter(id);
            if (result != null && (type < 0 || result.Type == type)) {
                return result;
            }
            return null;
        }

        /// <summary>
        /// Falls back to defaultValue when the id is missing or not of type code 1. A type-1
        /// parameter that is not an IBooleanParameter throws on the cast.
        /// </summary>
        public bool getBooleanValue(System.String id, bool defaultValue) {
            IBooleanParameter bp = (com.elrevia.sapient.core.IBooleanParameter)getParameter(id, 1);
            return bp != null ? bp.getValue() : defaultValue;
        }

        /// <summary>
        /// Same pattern with type code 0 and IIntegerParameter.
        /// </summary>
        public long getIntegerValue(System.String id, long defaultValue) {
            IIntegerParameter ip = (IIntegerParameter)getParameter(id, 0);
            return ip != null ? ip.getValue() : defaultValue;
        }

        /// <summary>
        /// Same pattern with type code 2 and IStringParameter.
        /// </summary>
        public System.String getStringValue(System.String id, System.String defaultValue) {
            IStringParameter sp = (IStringParameter)getParameter(id, 2);
            return sp != null ? sp.getValue() : defaultValue;
        }

        /// <summary>
        /// Copies from the given registry into this one.
        /// </summary>
        public void assign(com.elrevia.sapient.core.IParameterRegistry parameterRegistry) { assign(parameterRegistry, this); }

        /// <summary>
        /// Takes every source parameter, hidden ones included. A destination parameter with the
        /// same id and type is updated in place; a list parameter is updated from the source
        /// parameter cast to a registry. Otherwise a clone of the source parameter is added.
        /// </summary>
        internal static void assign(com.elrevia.sapient.core.IParameterRegistry source, com.elrevia.sapient.core.IParameterRegistry destination) {
            IParameter[] parameters = source.getParameters(true);
            for (int i = 0; i < parameters.Length; i++) {
                IParameter dp = destination.getParameter(parameters[i].Id, parameters[i].Type);
                if (dp != null) {
                    if (dp is ListParameter) {
                        ((ListParameter)dp).assign((IParameterRegistry)parameters[i]);
                    } else {
                        dp.assign(parameters[i]);
                    }
                } else {
                    // Any exception from cloning or adding is swallowed so the remaining
                    // parameters are still copied; that one parameter is simply left out.
                    try {
                        destination.addParameter((IParameter)(parameters[i].Clone()));
                    }
                    catch (Exception) {
                    }
                }
            }
        }
    }
}
