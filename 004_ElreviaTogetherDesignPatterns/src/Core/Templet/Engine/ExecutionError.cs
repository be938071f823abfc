/*
 * Defines the fixed message keys the templet engine reports for errors raised while a templet
 * executes, held as constants on an internal struct that carries no instance state.
 */
namespace Elrevia.Together.DesignPatterns.Core.Templet.Engine
{
    internal struct ExecutionError
    {
        /// <summary>
        /// Each key begins with '$', the same character TempletKeySymbol names as Macro, and as a
        /// const its text is copied into every place that uses it.
        /// </summary>
        public const string BAD_INPUTPARAMETER = "$error_bad_input_parameter";
        public const string BAD_OUTPUTPARAMETER = "$error_bad_output_parameter";
        public const string BAD_ASSIGNTYPE = "$error_bad_assign_type";
        public const string BAD_ENUMERATION = "$error_bad_enumeration";
        public const string NULL_CONCAT = "$error_null_concat";
        public const string BAD_SETVALUE = "$error_bad_set_value";
        public const string EXCEPTION = "$error_exception";
        public const string BAD_VALUE = "$error_bad_value";
        public const string CREATE_FAILED = "$error_create_failed";
        public const string CONTINUE_FAILED = "$error_continue_failed";

        public const string ENDFOREACH_FAILED = "$error_endforeach_failed";
        public const string ENDIFDEF_FAILED = "$error_endifdef_failed";
        public const string BAD_END = "$error_bad_end";
    }
}
