/*
 * ClassifierType is an XSString value with named constants for the classifier kinds it can hold;
 * the string constructor takes any text without checking it against them.
 */
using Elrevia.Together.XMLExport.Schema.BaseTypes;
namespace Elrevia.Together.XMLExport.Schema.Types
{
    public class ClassifierType : XSString
    {
        public static readonly System.String CLASS = "Class";
        public static readonly System.String INTERFACE = "Interface";
        public static readonly System.String ENUM = "Enum";
        public static readonly System.String STRUCT = "Struct";
        public static readonly System.String UNION = "Union";
        public static readonly System.String DELEGATE = "Delegate";
        public static readonly System.String MODULE = "Module";
        public static readonly System.String TYPEDEF = "Typedef";
        public static readonly System.String DATATYPE = "DataType";

        /// <summary>
        /// With no argument the value is CLASS, that is "Class".
        /// </summary>
        public ClassifierType() : base(CLASS)
        {
        }
        public ClassifierType(System.String value) : base(value)
        {
        }
    }
}
