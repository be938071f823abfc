/*
 * Exports a data type as a self-closed UML:DataType element, and maps type names read on import to
 * the project language's system types. The name comes from the entity's FULL_NAME, from a
 * constructor string, or from the name attribute in setProperties. writeXMI11Element takes the ID
 * from the entity when there is one, otherwise from the name, and adjusts the name for C++ and
 * Delphi projects. getDataTypeName runs the name through static tables filled once by the static
 * constructor: the shared table first, then one table chosen by the project language.
 */
using System;
using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.elements
{
	public class XMIDataType : XMIElementImpl
	{
		public const String DATATYPE = 		"DataType";
		public const String DATATYPE_UNDEFINED = "<undefined>";
		private String myDataTypeName;
		private String myMultiplicity;
		
		/// <summary>
		/// Each table is keyed by type name and maps to the name to use. They are filled only in
		/// the static constructor and read by tryConvertToSystemType.
		/// </summary>
		private static Hashtable mySystemTypes, myCSystemTypes, myVBSystemTypes, myDELPHISystemTypes ,myCPPSystemTypes;

		public override string getRegClass()
		{
			return "xmi:data_type";
		}

		public XMIDataType()
		{
		}

		public XMIDataType(XMLWriter writer, Entity dataType) : base(writer,dataType)
		{
			myName = DATATYPE;
			myDataTypeName = dataType.getPropertyValue(XMIPropertySet.FULL_NAME);
		}

		/// <summary>
		/// Used when no model entity exists. myElement is then null, so writeXMI11Element derives
		/// the ID from the name instead.
		/// </summary>
		public XMIDataType(XMLWriter writer, String name) : base(writer,null)
		{
			myName = DATATYPE;
			myDataTypeName = name;
		}

		public override void writeXMI11Element()
		{
			base.writeXMI11Element();
			
			myWriter.writeStartTag("UML",myName);
			String dataTypeUMLID;
			// A type backed by an entity gets that entity's model ID; a name-only type uses the
			// string overload of getModelID.
			if(myElement != null)
			{
				dataTypeUMLID = XMI11Export.getModelID(myElement);
			}
			else
			{
				dataTypeUMLID = XMI11Export.getModelID(myDataTypeName);
			}		
			myWriter.writeAttribute("xmi.id",dataTypeUMLID);
			// C++ names go through correctRefTypeCppByExport, and a Delphi name starting with
			// System.Int( is written as int. Every other name is written unchanged.
			if(InterchangeUtils.isCPP())
			{
				myWriter.writeAttribute("name",XMIImportUtils.correctRefTypeCppByExport(myDataTypeName),true);
			}
			else if(InterchangeUtils.isDELPHI() && myDataTypeName.StartsWith("System.Int("))
			{
				myWriter.writeAttribute("name","int",true);
			}
			else
			{
				myWriter.writeAttribute("name",myDataTypeName,true);
			}
			// Visibility and the specification flag are fixed values here, not taken from the
			// entity.
			myWriter.writeAttribute("visibility","public");
			myWriter.writeAttribute("isSpecification","false");

			writeStereotype();

			myWriter.writeCloseBrasket(true);
		}

		public override void setProperties (Hashtable attributes) 
		{
			base.setProperties(attributes);
			String value = (String)attributes["name"];			
			if(value != null)
			{
				myDataTypeName = value;
			}
		}

		/// <summary>
		/// Returns the mapped system name when one of the tables knows the stored name, and the
		/// stored name itself otherwise.
		/// </summary>
		public virtual String getDataTypeName()
		{		   
			return convertToSystemType(myDataTypeName);
		}

		static XMIDataType()
		{
			// all C#, VB languages which are mapped into Together's language-independent data types 
			// to make predefined types language specific
			mySystemTypes = new Hashtable();

			myCSystemTypes = new Hashtable();
			myVBSystemTypes = new Hashtable();
			myDELPHISystemTypes = new Hashtable();
			myCPPSystemTypes = new Hashtable();

			// The shared table is checked first for every language. For example, java.lang.Short
			// maps to Int16 whatever the project language is.
			mySystemTypes["java.lang.String"] = "String";
			mySystemTypes["java.lang.Boolean"] = "Boolean";
			mySystemTypes["java.lang.Byte"] = "Byte";
			mySystemTypes["java.lang.Short"] = "Int16";
			mySystemTypes["java.lang.Integer"] = "Integer";
			mySystemTypes["java.lang.Long"] = "Int64";
			mySystemTypes["java.lang.Char"] = "Char";
			mySystemTypes["java.lang.Float"] = "Single";
			mySystemTypes["java.lang.Double"] = "Double";
			mySystemTypes["java.util.Vector"] = "System.Collections.ArrayList";
			mySystemTypes["java.util.Hashtable"] = "System.Collections.Hashtable";
  
			// The per-language tables are consulted only when the shared table has no entry.
			myCSystemTypes["boolean"] = "bool";

			myVBSystemTypes["boolean"] = "System.Boolean";
			myVBSystemTypes["byte"] = "System.Byte";
			myVBSystemTypes["short"] = "System.Int16";
			myVBSystemTypes["int"] = "System.Int32";
			myVBSystemTypes["long"] = "System.Int64";
			myVBSystemTypes["char"] = "System.Char";
			myVBSystemTypes["float"] = "System.Single";
			myVBSystemTypes["double"] = "System.Double";

			// Delphi keys are lower case because tryConvertToSystemType lower-cases the name
			// before this lookup. For example, LongInt becomes longint and maps back to LongInt.
			myDELPHISystemTypes["bool"]					="Boolean";
			myDELPHISystemTypes["int"]					="Integer";
			myDELPHISystemTypes["ansichar"]				="AnsiChar";
			myDELPHISystemTypes["ansistring"]			="AnsiString";
			myDELPHISystemTypes["boolean"]				="Boolean";
			myDELPHISystemTypes["byte"]					="Byte";
			myDELPHISystemTypes["bytebool"]				="ByteBool";
			myDELPHISystemTypes["cardinal"]				="Cardinal";
			myDELPHISystemTypes["char"]					="Char";
			myDELPHISystemTypes["comp"]					="Comp";
			myDELPHISystemTypes["double"]				="Double";
			myDELPHISystemTypes["extended"]				="Extended";
			myDELPHISystemTypes["int64"]				="Int64";
			myDELPHISystemTypes["integer"]				="Integer";
			myDELPHISystemTypes["longbool"]				="LongBool";
			myDELPHISystemTypes["longint"]				="LongInt";
			myDELPHISystemTypes["longword"]				="LongWord";
			myDELPHISystemTypes["real"]					="Real";
			myDELPHISystemTypes["real48"]				="Real48";
			myDELPHISystemTypes["shortint"]				="ShortInt";
			myDELPHISystemTypes["shortstring"]			="ShortString";
			myDELPHISystemTypes["single"]				="Single";
			myDELPHISystemTypes["smallint"]				="SmallInt";
			myDELPHISystemTypes["string"]				="String";
			myDELPHISystemTypes["widechar"]				="WideChar";
			myDELPHISystemTypes["widestring"]			="WideString";
			myDELPHISystemTypes["word"]					="Word";
			myDELPHISystemTypes["wordbool"]				="WordBool";

			// Fully qualified forms map to the same short names as the bare keys above.
			myDELPHISystemTypes["elrevia.delphi.system.ansichar"]		="AnsiChar";
			myDELPHISystemTypes["elrevia.delphi.system.ansistring"]		="AnsiString";
			myDELPHISystemTypes["elrevia.delphi.system.boolean"]		="Boolean";
			myDELPHISystemTypes["elrevia.delphi.system.byte"]			="Byte";
			myDELPHISystemTypes["elrevia.delphi.system.bytebool"]		="ByteBool";
			myDELPHISystemTypes["elrevia.delphi.system.cardinal"]		="Cardinal";
			myDELPHISystemTypes["elrevia.delphi.system.char"]			="Char";
			myDELPHISystemTypes["elrevia.delphi.system.double"]			="Double";
			myDELPHISystemTypes["elrevia.delphi.system.exception"]		="Exception";
			myDELPHISystemTypes["elrevia.delphi.system.integer"]		="Integer";
			myDELPHISystemTypes["elrevia.delphi.system.int64"]			="Int64";
			myDELPHISystemTypes["elrevia.delphi.system.longint"]		="LongInt";
			myDELPHISystemTypes["elrevia.delphi.system.longword"]		="LongWord";
			myDELPHISystemTypes["elrevia.delphi.system.nativeint"]		="NativeInt";
			myDELPHISystemTypes["elrevia.delphi.system.nativeuint"]		="NativeUInt";
			myDELPHISystemTypes["elrevia.delphi.system.openstring"]		="OpenString";
			myDELPHISystemTypes["elrevia.delphi.system.pansichar"]		="PAnsiChar";
			myDELPHISystemTypes["elrevia.delphi.system.pchar"]			="PChar";
			myDELPHISystemTypes["elrevia.delphi.system.pointer"]		="Pointer";
			myDELPHISystemTypes["elrevia.delphi.system.pwidechar"]		="PWideChar";
			myDELPHISystemTypes["elrevia.delphi.system.real"]			="Real";
			myDELPHISystemTypes["elrevia.delphi.system.shortstring"]	="ShortString";
			myDELPHISystemTypes["elrevia.delphi.system.shortint"]		="ShortInt";
			myDELPHISystemTypes["elrevia.delphi.system.single"]			="Single";
			myDELPHISystemTypes["elrevia.delphi.system.smallint"]		="SmallInt";
			myDELPHISystemTypes["elrevia.delphi.String"]				="String";
			myDELPHISystemTypes["elrevia.delphi.system.tcustomattribute"]="TCustomAttribute";
			myDELPHISystemTypes["elrevia.delphi.system.tobject"]		="TObject";
			myDELPHISystemTypes["elrevia.delphi.system.uint64"]			="UInt64";
			myDELPHISystemTypes["elrevia.delphi.system.unicodestring"]	="UnicodeString";
			myDELPHISystemTypes["elrevia.delphi.system.widechar"]		="WideChar";
			myDELPHISystemTypes["elrevia.delphi.system.widestring"]		="WideString";
			myDELPHISystemTypes["elrevia.delphi.system.word"]			="Word";
			myDELPHISystemTypes["elrevia.delphi.system.wordbool"]		="WordBool";

			myDELPHISystemTypes["system.char"]			="Char";
			myDELPHISystemTypes["system.exception"]		="Exception";
			myDELPHISystemTypes["system.integer"]		="Integer";
			myDELPHISystemTypes["system.int32"]			="Integer";
			myDELPHISystemTypes["system.object"]		="Object";
			myDELPHISystemTypes["String"]				="String";
			myDELPHISystemTypes["tobject"]				="TObject";

			// C++ entries map each name to itself, so a match returns the input unchanged.
			myCPPSystemTypes["bool"]	="bool";
			myCPPSystemTypes["int"]		="int";
			myCPPSystemTypes["byte"]	="byte";
			myCPPSystemTypes["short"]	="short";
			myCPPSystemTypes["int"]		="int";
			myCPPSystemTypes["long"]	="long";
			myCPPSystemTypes["char"]	="char";
			myCPPSystemTypes["float"]	="float";
			myCPPSystemTypes["double"]	="double";
		}

		/// <summary>
		/// These are thin wrappers over InterchangeUtils, used to pick the per-language table.
		/// </summary>
		protected internal static bool isCSharpProject()
		{
			return InterchangeUtils.isCSHARP();
		}
		protected internal static bool isVBProject()
		{
			return InterchangeUtils.isVBNET();
		}
		protected internal static bool isCPPProject()
		{
			return InterchangeUtils.isCPP();
		}
		protected internal static bool isDELPHIProject()
		{
			return InterchangeUtils.isDELPHI();
		}
		/// <summary>
		/// Returns null when baseType is null or no table has an entry for it. The shared table
		/// wins. Only after it misses is one language table tried, in the order C#, VB, Delphi,
		/// C++, so the first language that matches decides. Example: in a VB project, int misses
		/// the shared table and yields System.Int32.
		/// </summary>
		public static String tryConvertToSystemType (String baseType)
		{
			String systemType = null;
			if(baseType != null)
			{
				systemType = (String) mySystemTypes[baseType];
				if(systemType == null)
				{
					if(isCSharpProject())
					{
						systemType = (String)myCSystemTypes[baseType];
					}
					else if(isVBProject())
					{
						systemType = (String)myVBSystemTypes[baseType];
					}
					else if(isDELPHIProject())
					{
						// Only the Delphi lookup ignores case, by applying ToLower to the key.
						systemType = (String)myDELPHISystemTypes[baseType.ToLower()];
					}
					else if(isCPPProject())
					{
						systemType = (String)myCPPSystemTypes[baseType];
					}
				}
			}
			return systemType;
		}
		/// <summary>
		/// The lookup uses myDataTypeName, not type. The type argument only decides whether a
		/// lookup happens, and it is returned when the lookup finds nothing. For a C# project with
		/// myDataTypeName set to boolean, getDataTypeName returns bool.
		/// </summary>
		protected internal virtual String convertToSystemType (String type)
		{
			String systemType = type;
			if(type !=null)
			{
				systemType = tryConvertToSystemType( myDataTypeName);
			}
			if(systemType == null)
			{
				return type;
			}
			return systemType;
		}
	}
}
