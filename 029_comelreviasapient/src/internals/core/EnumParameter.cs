/*
 * Holds a choice from a fixed list of strings, stored as an index into that list. The index starts
 * at -1, meaning nothing is chosen. Text input is read as an index, not a name, so "2" selects the
 * third entry. getStringValue writes the index back out, which lets assign copy a choice between
 * enum parameters by position.
 */
namespace com.elrevia.sapient.internals.core
{
    using IEnumParameter = com.elrevia.sapient.core.IEnumParameter;
    using IParameter = com.elrevia.sapient.core.IParameter;
    using com.elrevia.sapient.util;
    using SupportClass = com.elrevia.sapient.util.SupportClass;
    using System;

    [Serializable]
    public class EnumParameter : Parameter, IEnumParameter
    {
        public override int Type => 4;
        private string[] values;
        /// <summary>
        /// -1 means unset; getValue then returns the empty string.
        /// </summary>
        private int cur = -1;

        public EnumParameter(string name, string desc, string[] values, string languages) : base(name, desc, languages, null)
        {

            this.values = values;
        }

        public EnumParameter(string name, string desc, string[] values) : base(name, desc)
        {

            this.values = values;
        }

        public int OrdinalValue => cur;

        public string getValue()
        {
            if (cur >= 0 && cur < values.Length)
                return values[cur];
            else
                return "";
        }

        public string[] EnumValues => values;

        /// <summary>
        /// Non-numeric text returns false. A numeric index outside the list also returns false,
        /// through the int overload; for example, "5" with three values fails and leaves cur as it
        /// was.
        /// </summary>
        public override bool setValue(string val)
        {
            try
            {
                return setValue(Int32.Parse(val));
            }
            catch (System.FormatException)
            {
                return false;
            }
        }

        /// <summary>
        /// Only indexes from 0 to values.Length - 1 are accepted; anything else keeps the current
        /// choice.
        /// </summary>
        public bool setValue(int index)
        {
            if (index >= 0 && index < values.Length)
            {
                cur = index;
                return true;
            }
            else
                return false;
        }

        public override bool Equals(object obj)
        {
            return base.Equals(obj) && ((SupportClass.ArraySupport.Equals(values, ((EnumParameter) obj).values) && cur == ((EnumParameter) obj).cur));
        }

        public override object Clone()
        {
            EnumParameter result = (EnumParameter) base.Clone();
            // The values array is copied entry by entry, so the clone gets its own array rather
            // than sharing this one.
            result.values = new string[values.Length];
            for (int i = 0; i < values.Length; i++)
                result.values[i] = values[i];
            return result;
        }

        public override string getStringValue()
        {
            // Gives the index, for example "1" for the second value or "-1" when unset.
            return Convert.ToString(OrdinalValue);
        }

        public override void assign(IParameter parameter)
        {
            // Applies the source's index to this parameter's own list; an index this list cannot
            // hold is ignored.
            setValue(parameter.getStringValue());
        }
    }
}
