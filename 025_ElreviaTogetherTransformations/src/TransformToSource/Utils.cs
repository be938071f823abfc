using System;
using System.Collections;
using System.Text;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.Transformations.TransformToSource.NameMapping;
using InplaceParser = Elrevia.Together.UMLDiagrams1x.DiagramClass.Utils.InplaceParser;

namespace Elrevia.Together.Transformations.TransformToSource
{
	/// <summary>
	/// Name and type corrections for the target language: names become identifiers, element names
	/// go through the project's name map (aliases), simple types are spelled the target's way.
	/// </summary>
	internal class Utils
	{
		private static readonly Hashtable ourVBTypes = CreateTable(new string[] {
			"int", "Integer", "long", "Long", "short", "Short", "byte", "Byte", "bool", "Boolean",
			"boolean", "Boolean", "string", "String", "char", "Char", "float", "Single",
			"double", "Double", "decimal", "Decimal", "object", "Object" });

		private static readonly Hashtable ourCppTypes = CreateTable(new string[] {
			"boolean", "bool", "byte", "unsigned char", "string", "System::String*",
			"object", "System::Object*", "decimal", "System::Decimal" });

		private static Hashtable CreateTable(string[] pairs)
		{
			Hashtable table = new Hashtable();
			for (int i = 0; i < pairs.Length; i += 2)
				table[pairs[i]] = pairs[i + 1];
			return table;
		}

		/// <summary>
		/// A type name keeps its dots (qualified names); any other character that can't stand in
		/// an identifier becomes '_'. The entity's own name (not a type) is looked up in the name
		/// map, which records the corrected name as its alias the first time.
		/// </summary>
		public static string correctName(Entity entity, string name, bool isTypeName, string language)
		{
			if (name == null)
				return null;
			StringBuilder sb = new StringBuilder(name.Trim());
			for (int i = 0; i < sb.Length; i++)
			{
				char c = sb[i];
				if (!char.IsLetterOrDigit(c) && c != '_' && !(isTypeName && c == '.'))
					sb[i] = '_';
			}
			if (sb.Length > 0 && char.IsDigit(sb[0]))
				sb.Insert(0, '_');
			string corrected = sb.ToString();
			if (isTypeName)
				return corrected;
			return AliasMapper.getAlias(entity, entity, name, corrected);
		}

		public static string correctTypeToVB(Entity entity, string type)
		{
			return correctType(entity, type, ourVBTypes);
		}

		public static string correctTypeToCpp(Entity entity, string type)
		{
			return correctType(entity, type, ourCppTypes);
		}

		private static string correctType(Entity entity, string type, Hashtable simpleTypes)
		{
			if (type == null)
				return null;
			string simple = simpleTypes[type.Trim().ToLower()] as string;
			return simple != null ? simple : correctName(entity, type, true, null);
		}

		public static string correctParamStringToVB(Entity entity, string parameters)
		{
			return correctParamString(entity, parameters, ourVBTypes);
		}

		public static string correctParamStringToCpp(Entity entity, string parameters)
		{
			return correctParamString(entity, parameters, ourCppTypes);
		}

		/// <summary>
		/// "name:type" pairs joined by commas, as ParametrizedEntityProvider writes them, with each
		/// type spelled the target's way.
		/// </summary>
		private static string correctParamString(Entity entity, string parameters, Hashtable simpleTypes)
		{
			InplaceParser.IParameter[] arrParams = InplaceParser.ParseParameterString(parameters);
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < arrParams.Length; ++i)
			{
				if (sb.Length > 0) sb.Append(",");
				sb.Append(arrParams[i].ParamName.Trim());
				sb.Append(":");
				string typeString = arrParams[i].ParamType;
				if (typeString == null)
				{
					typeString = "Object_";
					Diagnostic.Instance.printLocalizedMessage(MessageId.Log_AbsentParamType, new object[] { arrParams[i].ParamName });
				}
				sb.Append(correctType(entity, typeString, simpleTypes));
			}
			return sb.ToString();
		}
	}
}
