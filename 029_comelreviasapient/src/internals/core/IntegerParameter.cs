/*
 * Holds a 64-bit integer parameter with optional lower and upper bounds, all read from text at
 * construction. A null or empty bound leaves the full long range. Text goes through parseValue,
 * which turns a format error into an ArgumentException naming the parameter. So the constructors
 * throw on bad text, while setValue(string) reports it as false. The bounds are exposed through
 * MinValue and MaxValue; both setters store any long they are given.
 */
namespace com.elrevia.sapient.internals.core
{
    using IIntegerParameter = com.elrevia.sapient.core.IIntegerParameter;
    using IParameter = com.elrevia.sapient.core.IParameter;
    using System;

    [Serializable]
    public class IntegerParameter : Parameter, IIntegerParameter
    {
        public override int Type => 0;

        private long val;
        /// <summary>
        /// Both bounds start at the extremes of long, which means no limit until a constructor
        /// supplies one.
        /// </summary>
        private long minValue = Int64.MinValue;
        private long maxValue = Int64.MaxValue;

        public IntegerParameter(string name, string desc, string val, string minValue, string maxValue, string languages) : base(name, desc, languages, null)
        {
            this.val = parseValue(val);
            if (minValue != null && !minValue.Equals(""))
            {
                this.minValue = parseValue(minValue);
            }
            if (maxValue != null && !maxValue.Equals(""))
            {
                this.maxValue = parseValue(maxValue);
            }
        }

        public IntegerParameter(string name, string desc, string val, string minValue, string maxValue) : base(name, desc)
        {
            this.val = parseValue(val);
            if (minValue != null && !minValue.Equals(""))
            {
                this.minValue = parseValue(minValue);
            }
            if (maxValue != null && !maxValue.Equals(""))
            {
                this.maxValue = parseValue(maxValue);
            }
        }

        public long getValue()
        {
            return val;
        }

        public void setValue(long newValue)
        {
            this.val = newValue;
        }

        public long MinValue
        {
            get
            {
                return minValue;
            }
        }

        public long MaxValue
        {
            get
            {
                return maxValue;
            }
        }

        public override bool setValue(string newValue)
        {
            try
            {
                // Bad text such as "12x" returns false and keeps the old value. Null text also
                // lands here, because the ArgumentNullException from Int64.Parse derives from
                // ArgumentException. A number outside the long range raises OverflowException,
                // which is not caught.
                val = parseValue(newValue);
            }
            catch (System.ArgumentException)
            {
                return false;
            }
            return true;
        }

        public override string ToString()
        {
            return Id + ": " + val;
        }

        /// <summary>
        /// Wraps a FormatException from Int64.Parse in an ArgumentException whose message quotes
        /// the text and the parameter Id.
        /// </summary>
        private long parseValue(string s)
        {
            try
            {
                return Int64.Parse(s);
            }
            catch (System.FormatException)
            {
                throw new System.ArgumentException("Invalid value '" + s + "' is specified for parameter " + Id);
            }
        }

        public override object Clone()
        {
            IntegerParameter result = (IntegerParameter) base.Clone();
            result.val = val;
            return result;
        }

        public override bool Equals(object obj)
        {
            return base.Equals(obj) && ((IntegerParameter) obj).val.Equals(val);
        }

        public override string getStringValue()
        {
            return val.ToString();
        }

        public override void assign(IParameter parameter)
        {
            // Copies through text, so a source whose string value is not a valid long leaves this
            // value unchanged.
            setValue(parameter.getStringValue());
        }
    }
}
