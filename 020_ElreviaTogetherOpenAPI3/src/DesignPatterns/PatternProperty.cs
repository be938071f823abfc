/*
 * Holds pattern property names as constants, each starting with "$". Most use an in_ or out_
 * prefix, but INPUT_CONTAINER, INPUT_CLASS_DIAGRAM, INVOCATION_RECTANGLE and OUTPUT_UI do not, so
 * a search for "$in_" or "$out_" misses them. "$in_element" is also a prefix of "$in_elements".
 */
namespace Elrevia.Together.OpenAPI3.DesignPatterns
{
	///<exclude/>
	public static class PatternProperty
	{
		public const string INPUT_CONTAINER = "$container";
		public const string INPUT_CLASS_DIAGRAM = "$class_diagram";
		public const string INVOCATION_RECTANGLE = "$invocation_rectangle";
        public const string INPUT_ELEMENT = "$in_element";
        public const string INPUT_ELEMENTS = "$in_elements";
        public const string INPUT_LINKCLIENT = "$in_linkclient";
        public const string INPUT_LINKSUPPLIER = "$in_linksupplier";
        public const string OUTPUT_UI = "$ui";
		public const string OUTPUT_ELEMENT = "$out_element";
		public const string OUTPUT_ELEMENTS = "$out_elements";
        public const string OUTPUT_ERRORS = "$out_errors";
	}
}
