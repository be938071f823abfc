/*
 * Holds only constants: string keys that name template compiler error conditions, each value
 * beginning with '$'.
 */
namespace Elrevia.Together.DesignPatterns.Core.Templet.Engine
{
	/// <summary>
	/// A struct used only as a namespace for constants; nothing in this file creates an instance of
	/// it.
	/// </summary>
	internal struct CompilerError
	{
		public const string IN_REQUIRED = "$error_in_required";
		public const string OUT_INVALIDNAME = "$error_out_invalid_name";
		public const string VARIABLE_INVALIDNAME = "$error_variable_invalid_name";
		public const string VARIABLE_NOTFOUND = "$error_variable_not_found";
		public const string FUNCTION_INVALIDNAME = "$error_function_invalid_name";
		public const string FUNCTION_NOTFOUND = "$error_function_not_found";
		public const string BAD_TYPECHAIN = "$error_bad_type_chain";
		public const string BAD_TYPE = "$error_bad_type";
		public const string BAD_LET = "$error_bad_let";
		public const string BAD_FOREACH = "$error_bad_foreach";
		public const string BAD_ENDFOREACH = "$error_bad_endforeach";
		public const string BAD_IFDEF = "$error_bad_ifdef";
		public const string BAD_ENDIFDEF = "$error_bad_endifdef";
		public const string BAD_SHAPETYPE = "$error_bad_shapetype";
		public const string BAD_CALLUPID = "$error_bad_call_upid";
		/// <summary>
		/// These last two values carry no "error" word, unlike the keys above, so a search for
		/// "$error_" will not find them.
		/// </summary>
		public const string ACTION_NOT_SUPPORTED = "$action_not_supported";
		public const string BAD_FOREACH_DETAILS = "$bad_foreach_details";
	}
}
