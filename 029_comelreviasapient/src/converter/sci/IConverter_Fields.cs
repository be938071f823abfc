/*
 * Groups twelve static read-only boolean trace switches, named for package, file, class, method
 * and on down to statement, expression and clean steps. All of them are initialized to false here.
 */
namespace com.elrevia.sapient.converter.sci
{
	public struct IConverter_Fields
	{
		public static readonly bool TRACE_PACKAGE = false;
		public static readonly bool TRACE_FILE = false;
		public static readonly bool TRACE_CLASS = false;
		public static readonly bool TRACE_METHOD = false;
		public static readonly bool TRACE_INIT = false;
		public static readonly bool TRACE_ATTRIBUTE = false;
		public static readonly bool TRACE_VARIABLE = false;
		public static readonly bool TRACE_BODY = false;
		public static readonly bool TRACE_TYPE = false;
		public static readonly bool TRACE_STATEMENT = false;
		public static readonly bool TRACE_EXPRESSION = false;
		public static readonly bool TRACE_CLEAN = false;
	}
}
