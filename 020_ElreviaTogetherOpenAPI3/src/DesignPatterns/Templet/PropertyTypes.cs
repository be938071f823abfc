/*
 * Three concrete property kinds built on PatternMetaProperty. BooleanProperty stores internal
 * "True"/"False" as "1"/"0". StringProperty and SourceCodeProperty pass values through unchanged
 * and treat null or empty as the default. Only SourceCodeProperty reports IsSourceCodeProperty as
 * true.
 */
using System;
namespace Elrevia.Together.OpenAPI3.DesignPatterns.Templet
{
    public class BooleanProperty : PatternMetaProperty
    {

        public BooleanProperty(string name, string display, string id, bool template)
            : base(name, display, id, template)
        {
        }

        public override bool IsSourceCodeProperty
        {
            get { return false; }

        }
        public override string GetPersistentValue(string internalValue)
        {
            // The string comparison is ordinal and case-sensitive against "True", so "true", null
            // or any other text is persisted as "0".
            if (bool.TrueString.Equals(internalValue))
                return "1";

            return "0";
        }

        public override bool IsDefaultValue(string internalValue)
        {
            // Agrees with GetPersistentValue: every input that would persist as "0" counts as the
            // default.
            return !bool.TrueString.Equals(internalValue);

        }

        public override string GetInternalValue(string persistentValue)
        {
            // Any value other than exactly "1", null included, reads back as "False". So "True"
            // persists as "1" and reads back as "True".
            if ("1".Equals(persistentValue))
                return bool.TrueString;

            return bool.FalseString;
        }



    }

    public class StringProperty : PatternMetaProperty
    {

        public StringProperty(string name, string display, string id, bool template)
            : base(name, display, id, template)
        {
        }
        public override bool IsSourceCodeProperty
        {
            get { return false; }

        }
        public override string GetPersistentValue(string internalValue)
        {
            return internalValue;
        }

        public override bool IsDefaultValue(string internalValue)
        {
            // Only null and "" count as the default; a string of spaces does not.
            return (internalValue == null) || (internalValue.Length == 0);

        }

        public override string GetInternalValue(string persistentValue)
        {
            return persistentValue;
        }



    }


    public class SourceCodeProperty : PatternMetaProperty
    {
        public SourceCodeProperty(string name, string display, string id, bool template)
            : base(name, display, id, template)
        {
        }

        public override bool IsSourceCodeProperty
        {
            get { return true; }
        }

        public override string GetPersistentValue(string internalValue)
        {
            return internalValue;
        }

        public override bool IsDefaultValue(string internalValue)
        {
            return (internalValue == null)  || (internalValue.Length == 0);
        }

        public override string GetInternalValue(string persistentValue)
        {
            return persistentValue;
        }
    }


}
