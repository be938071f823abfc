/*
 * Holds a double-valued parameter with optional lower and upper bounds, parsed from strings.
 * Invalid text is reported as an ArgumentException that names the parameter id, which is the
 * exception PluginManager.parseParameter catches to drop a bad real parameter. A blank or null
 * bound string leaves that bound at the matching infinity.
 */
using System;
using com.elrevia.sapient.core;

namespace com.elrevia.sapient.internals.core
{
    /// <summary> Real value parameter class.
    /// 
    /// </summary>
    [Serializable()]
    public class RealParameter:Parameter, IRealParameter
    {
        public override System.Int32 Type
        {
            get
            {
                // Numeric type code reported for real parameters.
                return 3;
            }
        }

		public double MinValue
		{
			get { return minValue; }
		}
		public double MaxValue
		{
			get { return maxValue; }
		}
		
		private double val;
        
        private double minValue = double.NegativeInfinity;
        private double maxValue = double.PositiveInfinity;
        
        public RealParameter(System.String name, System.String desc, System.String val, System.String minValue, System.String maxValue, System.String languages):base(name, desc, languages, null)
        {
            // The value is parsed before the bounds. In PluginManager the first constructor
            // argument is the parameter id, which parseValue includes in its error text.
            this.val = (double)parseValue(val);
            if (minValue != null && !minValue.Equals(""))
            {
                this.minValue = (double)parseValue(minValue);
            }
            if (maxValue != null && !maxValue.Equals(""))
            {
                this.maxValue = (double)parseValue(maxValue);
            }
        }

        public RealParameter(System.String name, System.String desc, System.String val, System.String minValue, System.String maxValue):base(name, desc)
        {
            this.val = (double)parseValue(val);
            if (minValue != null && !minValue.Equals(""))
            {
                this.minValue = (double)parseValue(minValue);
            }
            if (maxValue != null && !maxValue.Equals(""))
            {
                this.maxValue = (double)parseValue(maxValue);
            }
        }
        public System.Double getValue()
        {
            return val;
        }
        public void  setValue(System.Double newValue)
        {
            this.val = (double)newValue;
        }
        /// <summary>
        /// Returns false instead of throwing when the text is not a number, and leaves the value
        /// unchanged in that case.
        /// </summary>
        public override System.Boolean setValue(System.String newValue)
        {
            try
            {
                this.val = (double)parseValue(newValue);
            }
            catch (System.ArgumentException)
            {
                return false;
            }
            return true;
        }
        public override System.String ToString()
        {
            return val.ToString();
        }
        /// <summary>
        /// Double.Parse uses the current culture's number format, so the decimal separator accepted
        /// depends on the thread culture. Its FormatException is turned into an ArgumentException,
        /// which the callers catch.
        /// </summary>
        private double parseValue(System.String s)
        {
            try
            {
                return (double)System.Double.Parse(s);
            }
            catch (System.FormatException)
            {
                throw new System.ArgumentException("Invalid value '" + s + "' is specified for parameter " + Id);
            }
        }
        /// <summary>
        /// Copies the value over the base clone so the copy has this instance's current value.
        /// </summary>
        public override System.Object Clone()
        {
            RealParameter copyValue = (RealParameter) base.Clone();
            copyValue.val = val;
            return copyValue;
        }
        public override System.Boolean Equals(System.Object obj)
        {
            // Two real parameters are equal only when the base comparison holds and their values
            // are equal.
            return base.Equals(obj) && ((RealParameter) obj).val.Equals(val);
        }
        public override System.String getStringValue()
        {
            return val.ToString();
        }
        /// <summary>
        /// Copies by way of the other parameter's string form, so a value that does not parse
        /// leaves this one unchanged without an error.
        /// </summary>
        public override void  assign(IParameter parameter)
        {
            setValue(parameter.getStringValue());
        }
    }
}
