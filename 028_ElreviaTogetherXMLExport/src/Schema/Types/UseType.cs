/*
 * Kind of type use recorded in the schema, stored as a string; the default constructor picks
 * PACKAGE, and the other constructor takes any text unchecked.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.XMLExport.Schema.BaseTypes;

namespace Elrevia.Together.XMLExport.Schema.Types
{
	public class UseType : XSString {
		
		public static readonly string METHOD_RETURN_TYPE = "method_return_type";
		public static readonly string FIELD_TYPE = "field_type";
		public static readonly string PARAMETER_TYPE = "parameter_type";
		public static readonly string PACKAGE = "package";
		public UseType() : base(PACKAGE) {}
		
		public UseType(string value) : base(value) {}
	}
}
