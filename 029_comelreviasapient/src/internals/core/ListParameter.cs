/*
 * Groups other parameters into an ordered list that acts as a small parameter registry. A private
 * registry class keeps the members in an ArrayList in insertion order and refuses a second member
 * with an Id already present. The list's own value cannot be set from text. Its string form joins
 * the members' string values with semicolons. Cloning copies every member, and the registry form
 * of assign replaces the members with a clone of another ListParameter's members.
 */
namespace com.elrevia.sapient.internals.core
{
    using IListParameter = com.elrevia.sapient.core.IListParameter;
    using IParameter = com.elrevia.sapient.core.IParameter;
    using IParameterRegistry = com.elrevia.sapient.core.IParameterRegistry;
    using SupportClass = com.elrevia.sapient.util.SupportClass;
    using System;
    using System.Collections;
    using System.Text;

    [Serializable]
    public class ListParameter : Parameter, IListParameter
    {
        public override int Type => 5;

        /// <summary>
        /// Owns the member parameters. Clone and assign(IParameterRegistry) replace it with a new
        /// registry instead of changing it in place.
        /// </summary>
        private ListParameterRegistry paramsus;
       
        [Serializable]
		private class ListParameterRegistry : AbstractParameterRegestry
		{
			private ArrayList myParameters;

			public ListParameterRegistry()
			{
				this.myParameters = new ArrayList();
			}

			protected internal override ICollection getCollection()
			{
				return myParameters;
			}

			protected internal override IParameter getParameter(string id)
			{
				for (int i = 0; i < myParameters.Count; i++)
				{
					IParameter param = (IParameter) myParameters[i];
					// The first member with a matching Id is returned.
					if (id.Equals(param.Id))
					{
						return param;
					}
				}
				return null;
			}

			public override bool addParameter(IParameter entry)
			{
				// A repeated Id leaves the list unchanged and returns false, so a constructor
				// array that repeats an Id keeps only the first entry.
				if (getParameter(entry.Id) != null)
					return false;
				myParameters.Add(entry);
				return true;
			}

			public override bool removeParameter(string id)
			{
				for (int i = 0; i < myParameters.Count; i++)
				{
					IParameter param = (IParameter) myParameters[i];
					if (id.Equals(param.Id))
					{
						// Only the first match is removed; addParameter keeps Ids unique, so there
						// is no second one.
						myParameters.RemoveAt(i);
						return true;
					}
				}
				return false;
			}

			public override void clear()
			{
				myParameters.Clear();
			}

			public override System.Object Clone()
			{
				ListParameterRegistry the_clone = new ListParameterRegistry();
				// Members are taken with hidden ones included, and each is cloned, so the copy
				// shares no member objects with this registry.
				IParameter[] parameters = this.getParameters(true);
				for (int i = 0; i < parameters.Length; i++)
				{
                    the_clone.addParameter((IParameter)parameters[i].Clone());
				}
				return the_clone;
			}

			public override bool Equals(System.Object obj)
			{
				// Equal only to another list registry whose member lists compare equal through
				// SupportClass.EqualsSupport.
				return obj is ListParameterRegistry && SupportClass.EqualsSupport.Equals(((ListParameterRegistry)obj).myParameters, myParameters);
			}
		}

        public ListParameter(string id, string name, IParameter[] values, string languages) : base(id, name, languages, null)
        {
            paramsus = new ListParameterRegistry();
            for (int i = 0; i < values.Length; i++)
                paramsus.addParameter(values[i]);
        }

        public ListParameter(string id, string name, IParameter[] values) : base(id, name)
        {
            paramsus = new ListParameterRegistry();
            for (int i = 0; i < values.Length; i++)
                paramsus.addParameter(values[i]);
        }

        public override bool setValue(string newValue)
        {
            // A list has no single text value, so text assignment is refused every time.
            return false;
        }

        public bool addParameter(IParameter par)
        {
            return paramsus.addParameter(par);
        }

        public IParameter[] getParameters(bool includeHidden)
        {
            return paramsus.getParameters(includeHidden);
        }

        public IParameter getParameter(string id, int type)
        {
            return paramsus.getParameter(id, type);
        }

        public bool removeParameter(string id)
        {
            return paramsus.removeParameter(id);
        }

        public void clear()
        {
            paramsus.clear();
        }

        public bool getBooleanValue(string id, bool defaultValue)
        {
            return paramsus.getBooleanValue(id, defaultValue);
        }

        public long getIntegerValue(string id, long defaultValue)
        {
            return paramsus.getIntegerValue(id, defaultValue);
        }

        public string getStringValue(string id, string defaultValue)
        {
            return paramsus.getStringValue(id, defaultValue);
        }


        public override object Clone()
        {
            ListParameter result = (ListParameter)base.Clone();
            result.paramsus = (ListParameterRegistry)paramsus.Clone();
            return result;
        }

        public override bool Equals(object obj)
        {
            return base.Equals(obj) && obj is ListParameter && ((ListParameter)obj).paramsus.Equals(paramsus);
        }

        /// <summary>
        /// Members holding 5 and true give "5;True"; an empty list gives an empty string.
        /// </summary>
        public override string getStringValue()
        {
            System.Text.StringBuilder builder = new StringBuilder(20);
            IParameter[] parameters = paramsus.getParameters(true);
            for (int i = 0; i < parameters.Length; i++)
            {
                if (i > 0)
                    builder.Append(';');
                builder.Append(parameters[i].getStringValue());
            }
            return builder.ToString();
        }

        public override void assign(IParameter parameter)
        {
            // Assigning from a single parameter is not supported and throws SystemException; only
            // the registry overload copies members.
            throw new System.SystemException();
        }

        public void assign(IParameterRegistry parameterRegistry)
        {
            try
            {
                // If anything throws, such as the cast when the registry is not a ListParameter,
                // the exception is swallowed and the current members stay.
                paramsus = (ListParameterRegistry)((ListParameter) parameterRegistry).paramsus.Clone();
            }
            catch (System.Exception)
            {
            }
        }
    }
}
