/*
 * Holds one true/false parameter value. The value can be read and written either as a bool or as
 * text. Text goes through Boolean.Parse, which accepts only "true" or "false" in any letter case.
 * Cloning, comparing and assigning from another parameter each carry the flag along with whatever
 * the base Parameter holds.
 */
namespace com.elrevia.sapient.internals.core
{
    using IBooleanParameter = com.elrevia.sapient.core.IBooleanParameter;
    using IParameter = com.elrevia.sapient.core.IParameter;
    using System;

    [Serializable]
    public class BooleanParameter : Parameter, IBooleanParameter
    {
        /// <summary>
        /// Type code 1 sets this kind apart from the integer (0), enum (4) and list (5) parameters
        /// defined alongside it.
        /// </summary>
        public override int Type => 1;

        private bool val = false;

        public BooleanParameter(string id, string name, string val, string languages) : base(id, name, languages, null)
        {
            setValue(val);
        }

        public BooleanParameter(string id, string name, string val) : base(id, name)
        {
            setValue(val);
        }

        public bool getValue()
        {
            return val;
        }

        public void setValue(bool newValue)
        {
            this.val = newValue;
        }

        public override bool setValue(string newValue)
        {
            // Boolean.Parse throws on null or any other text, so this returns true or throws. The
            // exception reaches the caller, including both constructors and assign.
            val = Boolean.Parse(newValue);
            return true;
        }

        public override string ToString()
        {
            return Id + ": " + val;
        }

        public override object Clone()
        {
            BooleanParameter result = (BooleanParameter) base.Clone();
            result.val = val;
            return result;
        }

        public override bool Equals(object obj)
        {
            // The && stops the cast from running when base.Equals is false, so the cast only sees
            // objects that base.Equals accepted.
            return base.Equals(obj) && ((BooleanParameter) obj).val.Equals(val);
        }

        public override string getStringValue()
        {
            return val.ToString();
        }

        public override void assign(IParameter parameter)
        {
            // Copies through text: the source's getStringValue result is parsed, so a source whose
            // text is not a boolean makes this throw.
            setValue(parameter.getStringValue());
        }
    }
}
