/*
 * Names every tag and attribute of the templet file layout, from the root tag and its version,
 * through the input, output and locals sections, down to statements and their in and out entries.
 * Chooser names follow at the end.
 */
using System;

namespace Elrevia.Together.DesignPatterns.InternalAPI.Templet
{
    internal static class TempletFormat
    {
        internal const string TAG_ROOT = "tgroot";
        internal const string ATTR_VERSION = "version";

        internal const string TAG_TEMPLET = "templet";

        internal const string TAG_INPUT_PARAMS = "input";
        internal const string TAG_OUTPUT_PARAMS = "output";
        internal const string TAG_LOCALVARIABLES = "locals";

        internal const string TAG_STATEMENTS = "body";

        /// <summary>
        /// Input and output parameters share one parameter tag and its six attributes, while locals
        /// use their own tag with only a name and a type.
        /// </summary>
        internal const string TAG_PARAMETER = "parameter";

        internal const string ATTR_PARAM_NAME = "name";
        internal const string ATTR_PARAM_TYPE = "type";
        internal const string ATTR_PARAM_DEFAULT = "defaultvalue";
        internal const string ATTR_PARAM_DISPLAY = "displayname";
        internal const string ATTR_PARAM_DESCRIPTION = "description";
        internal const string ATTR_PARAM_VALID = "valid";

        internal const string TAG_LOCAL = "local";

        internal const string ATTR_LOCAL_NAME = "name";
        internal const string ATTR_LOCAL_TYPE = "type";

        /// <summary>
        /// A statement carries action, number and useExistent attributes, and its in and out child
        /// tags each carry a name and a value.
        /// </summary>
        internal const string TAG_STATEMENT = "stmt";

        internal const string ATTR_STMT_ACTION = "action";
        internal const string ATTR_STMT_NUMBER = "number";
        internal const string ATTR_STMT_USE_EXISTENT = "useExistent";

        internal const string TAG_IN = "in";

        internal const string ATTR_IN_NAME = "name";
        internal const string ATTR_IN_VALUE = "value";

        internal const string TAG_OUT = "out";

        internal const string ATTR_OUT_NAME = "name";
        internal const string ATTR_OUT_VALUE = "value";
        
		/// <summary>
		/// CHOOSER_ENUM ends in an opening brace and CHOOSER_PARTICIPANT ends in an opening
		/// parenthesis, so each holds only the head of a longer chooser text.
		/// </summary>
		internal const string CHOOSER_CLASS      = "ClassName";
		internal const string CHOOSER_INTERFACE  = "InterfaceName";
		internal const string CHOOSER_CLASSIFIER = "ClassifierName";
		internal const string CHOOSER_ELEMENT    = "Element";
		internal const string CHOOSER_ENUM       = "Enumeration{";
		internal const string CHOOSER_PARTICIPANT= "Participants(";
		internal const string CHOOSER_NAME       = "Name";
		internal const string CHOOSER_TYPE       = "Type";
		internal const string CHOOSER_PARAMS     = "Parameters";
		internal const string CHOOSER_METHOD_SIGNATURE = "MethodSignature";
    }
}
