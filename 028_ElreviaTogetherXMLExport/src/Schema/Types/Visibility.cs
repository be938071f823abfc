/*
 * Visibility value for the schema, plus static helpers that turn a model visibility code into
 * display text through the property editors' converters. A null code yields PACKAGE.
 * getStringValue also consults a second editor when the first gives null or the current export
 * language is vbnet.
 */
using System;
using System.Collections;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.XMLExport.Schema.BaseTypes;

namespace Elrevia.Together.XMLExport.Schema.Types
{
	public class Visibility : XSString 
	{
		public static readonly string PUBLIC = "public";
		public static readonly string PROTECTED = "protected";
		public static readonly string INTERNAL = "internal";
		public static readonly string PROTECTED_INTERNAL = "protected internal";
		public static readonly string PACKAGE = "package";
		public static readonly string PRIVATE = "private";

		/// <summary>
		/// Built during static initialization after the string fields above, which run first
		/// because they come earlier in the text; moving this line above them would fill the table
		/// with nulls. Example: key "2" gives "protected".
		/// </summary>
		public static Hashtable code2Visibility = getCode2Visibility();
	
		public static Hashtable getCode2Visibility()
		{
			Hashtable result = new Hashtable();
			result.Add("0", PUBLIC);
			result.Add("1", PROTECTED_INTERNAL);
			result.Add("2", PROTECTED);
			result.Add("3", INTERNAL);
			result.Add("4", PRIVATE);
			return result;
		}
		
		public Visibility() : base(PUBLIC) {}
		
		public Visibility(string value) : base(value) {}
		
		public static string getBaseValue(string codeValue)
		{
			if(codeValue != null)
			{
				IPropertyEditor v = PropertyManagerAccess.PropertyManager.GetEditor("$editor.visibility");
				string result = v.Converter.ConvertToDisplayValue(codeValue);
				return result;
			}
			return PACKAGE;
		}
		
		public static string getStringValue(string codeValue)
		{
			if(codeValue != null)
			{
				IPropertyEditor v = PropertyManagerAccess.PropertyManager.GetEditor("$editor.visibility");
				string result = v.Converter.ConvertToDisplayValue(codeValue);
				// The second editor is used when the first has no text for the code, and always
				// for vbnet.
				if(result == null || "vbnet".Equals(getLanguage()))
				{
					v = PropertyManagerAccess.PropertyManager.GetEditor("$editor.visibility2");
					result = v.Converter.ConvertToDisplayValue(codeValue);
				}
				return result;
			}
			return PACKAGE;
		}
		
		public static string getLanguage()
		{
			return ModelExporter.getLanguage();
		}
		
		public static bool isValidValue(string val) {
			return val != null;
		}
	}
}
