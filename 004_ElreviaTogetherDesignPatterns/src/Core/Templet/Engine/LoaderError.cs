/*
 * Defines the message keys the templet loader reports while reading a templet, followed by SOURCE
 * keys that name the section involved: out, in, output, input or local.
 */
namespace Elrevia.Together.DesignPatterns.Core.Templet.Engine
{
    internal struct LoaderError
    {
        /// <summary>
        /// The keys are grouped by what was being read: the pattern id and file first, then
        /// parameters, variables, statements and statement properties, each with name and
        /// duplicate-name checks plus a type, action or number check.
        /// </summary>
        public const string BAD_UPID = "$error_bad_upid";
        public const string BAD_FILE = "$error_bad_file";
        public const string BAD_FILEFORMAT = "$error_bad_file_format";
        public const string PARAMETER_NAME = "$error_parameter_name";
        public const string PARAMETER_DUPNAME = "$error_parameter_dubname";
        public const string PARAMETER_TYPE = "$error_parameter_type";
        public const string VARIABLE_NAME = "$error_variable_name";
        public const string VARIABLE_DUPNAME = "$error_variable_dupname";
        public const string VARIABLE_TYPE = "$error_variable_type";
        public const string STATEMENT_ACTION = "$error_statement_action";
        public const string STATEMENT_NUMBER = "$error_statement_number";
        public const string STATEMENT_DUPNUMBER = "$error_statement_dupnumber";
        public const string STATEMENT_USE_EXISTENT = "$error_statement_use_existent";
        public const string STMTPROP_NAME = "$error_stmtprop_name";
        public const string STMTPROP_DUPNAME = "$error_stmtprop_dupname";

        /// <summary>
        /// The SOURCE keys name a section of the templet rather than a fault, and their values use
        /// the detail prefix instead of the plain error prefix.
        /// </summary>
        public const string SOURCE_OUT = "$error_detail_out";
        public const string SOURCE_IN = "$error_detail_in";
        public const string SOURCE_OUTPUT = "$error_detail_output";
        public const string SOURCE_INPUT = "$error_detail_input";
        public const string SOURCE_LOCAL = "$error_detail_local";
    }
}
