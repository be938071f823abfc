/*
 * Turns a source-language type name into a cached primitive type object for java, csharp, msil,
 * cpp, vbnet and delphi. getPrimitiveType picks the lookup rule per language. The first four match
 * the name exactly, while vbnet and delphi lower it, drop any System prefix and, on a miss, retry
 * with a "system." prefix. getPrimitives supplies the table, building it on first use and caching
 * it under the language name, prefixed with const or volatile when asked. A given range expression
 * wraps the found type in a new range type, and a null name, an unknown language or an unmatched
 * name yields null.
 */
using System;
using System.Collections;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.internals.apt;
namespace com.elrevia.sapient.converter.sci
{
	public class PrimitiveTypeConverter
	{
		private SciSourceAccessor sourceAccessor;
		/// <summary>
		/// Cache of lookup tables keyed by the language name or by "const " or "volatile " plus it,
		/// such as "const cpp". Each table maps type spellings to AptTypeImpl objects that every
		/// later lookup for that key shares, so changing a returned object changes the cached
		/// entry.
		/// </summary>
		private Hashtable primitiveTypes = new Hashtable();
		
		public PrimitiveTypeConverter(SciSourceAccessor sourceAccessor)
		{
			this.sourceAccessor = sourceAccessor;
		}
		
		/// <summary>
		/// A Hashtable lookup of a missing key yields null rather than throwing, which is what lets
		/// the vbnet and delphi branch test for a miss and fall back.
		/// </summary>
		protected internal AptTypeImpl getPrimitiveType(System.String language, System.String canonicalTypeName, AptExpression range, bool isConst, bool isVolatile)
		{
			AptTypeImpl primitiveType = null;
			if (canonicalTypeName != null)
			{
				// These languages match case-sensitively, so for csharp "System.Int32" and "int"
				// both hit while "system.int32" misses; java has no qualified keys at all.
				if ("java".Equals(language) || "csharp".Equals(language) || "cpp".Equals(language) || "msil".Equals(language))
				{
					primitiveType = (AptTypeImpl) getPrimitives(language, isConst, isVolatile)[canonicalTypeName];
				}
				else if ("vbnet".Equals(language) || "delphi".Equals(language))
				{
					System.String name = canonicalTypeName;
					// An exact "System" would make the Substring below start one past the end of
					// the string and throw, so it returns null first.
					if (canonicalTypeName.Equals("System"))
					{
						return null;
					}
					// For example, "System.Int32" becomes "Int32", which is then looked up as
					// "int32". If that finds nothing, the qualified key such as "system.int32"
					// is tried next. This check also matches
					// "SystemX", which would cut one letter too far.
					if (canonicalTypeName.StartsWith("System"))
					{
						name = canonicalTypeName.Substring("System".Length + 1);
					}
					else if (canonicalTypeName.StartsWith("Elrevia.Delphi.System"))
					{
						name = canonicalTypeName.Substring("Elrevia.Delphi.System".Length + 1);
					}
					// The vbnet and delphi tables store only lowercase keys, so lowering here
					// makes the match case-insensitive: "INTEGER" and "Integer" both find the same
					// entry.
					primitiveType = (AptTypeImpl) getPrimitives(language, isConst, isVolatile)[name.ToLower()];
					if (primitiveType == null)
					{
						primitiveType = (AptTypeImpl) getPrimitives(language, isConst, isVolatile)[("System." + name).ToLower()];
					}
				}
			}
			if (range != null && primitiveType != null)
			{
				// The range type is new on each call and its constructor is given only kind,
				// language and range, so the cached entry itself stays unranged.
				primitiveType = new AptRangeTypeImpl(primitiveType.Kind, primitiveType.Language, range);
			}
			return primitiveType;
		}
		
		/// <summary>
		/// When both flags are set, const wins and the volatile table is not used. Only the cpp
		/// branch marks its types, so for other languages a const or volatile request gets a
		/// separately built table of unmarked types. An unknown language gets an empty table, which
		/// is cached too.
		/// </summary>
		private Hashtable getPrimitives(System.String language, bool isConst, bool isVolatile)
		{
			System.String table = language;
			if (isConst || isVolatile)
			{
				if (isConst)
				{
					table = "const " + language;
				}
				else if (isVolatile)
				{
					table = "volatile " + language;
				}
			}
			Hashtable primitives = (Hashtable) primitiveTypes[table];
			if (primitives == null)
			{
				primitives = new Hashtable();
				AptTypeImpl type;
				if ("delphi".Equals(language))
				{
					type = null;
					primitives[""] = AptTypeImpl.Void;
					primitives["System.Void".ToLower()] = AptTypeImpl.Void;
					// Keys are lowercased because getPrimitiveType lowers the name before lookup.
					// Aliases share one object, so "byte" and "ansichar" both give this same
					// unsigned byte type.
					type = new AptTypeImpl(AptObject_Fields.UBYTE_TYPE, AptObject_Fields.DELPHI_LANGUAGE);
					primitives["System.Byte".ToLower()] = type;
					primitives["byte"] = type;
					primitives["ansichar"] = type;
					type = new AptTypeImpl(AptObject_Fields.BYTE_TYPE, AptObject_Fields.DELPHI_LANGUAGE);
					primitives["System.SByte".ToLower()] = type;
					primitives["shortint"] = type;
					// Delphi "char" maps to the CHAR kind, unlike cpp, where "char" maps to BYTE.
					type = new AptTypeImpl(AptObject_Fields.CHAR_TYPE, AptObject_Fields.DELPHI_LANGUAGE);
					primitives["System.Char".ToLower()] = type;
					primitives["char"] = type;
					primitives["widechar"] = type;
					type = new AptTypeImpl(AptObject_Fields.BOOLEAN_TYPE, AptObject_Fields.DELPHI_LANGUAGE);
					primitives["System.Boolean".ToLower()] = type;
					primitives["boolean"] = type;
					primitives["bytebool"] = type;
					primitives["wordbool"] = type;
					primitives["longbool"] = type;
					// The qualified keys such as "system.smallint" are reached through the
					// fallback lookup in getPrimitiveType after the "System." prefix is removed.
					type = new AptTypeImpl(AptObject_Fields.SHORT_TYPE, AptObject_Fields.DELPHI_LANGUAGE);
					primitives["System.Int16".ToLower()] = type;
					primitives["System.Smallint".ToLower()] = type;
					primitives["smallint"] = type;
					type = new AptTypeImpl(AptObject_Fields.USHORT_TYPE, AptObject_Fields.DELPHI_LANGUAGE);
					primitives["System.UInt16".ToLower()] = type;
					primitives["System.Word".ToLower()] = type;
					primitives["word"] = type;
					type = new AptTypeImpl(AptObject_Fields.INT_TYPE, AptObject_Fields.DELPHI_LANGUAGE);
					primitives["System.Int32".ToLower()] = type;
					primitives["System.Integer".ToLower()] = type;
					primitives["integer"] = type;
					primitives["longint"] = type;
					type = new AptTypeImpl(AptObject_Fields.UINT_TYPE, AptObject_Fields.DELPHI_LANGUAGE);
					primitives["System.UInt32".ToLower()] = type;
					primitives["System.Cardinal".ToLower()] = type;
					primitives["cardinal"] = type;
					primitives["longword"] = type;
					type = new AptTypeImpl(AptObject_Fields.LONG_TYPE, AptObject_Fields.DELPHI_LANGUAGE);
					primitives["System.Int64".ToLower()] = type;
					primitives["int64"] = type;
					primitives["comp"] = type;
					// Only the qualified key exists here: "System.UInt64" is cut and lowered to
					// "uint64", misses, and then hits "system.uint64" through the fallback.
					type = new AptTypeImpl(AptObject_Fields.ULONG_TYPE, AptObject_Fields.DELPHI_LANGUAGE);
					primitives["System.UInt64".ToLower()] = type;
					type = new AptTypeImpl(AptObject_Fields.FLOAT_TYPE, AptObject_Fields.DELPHI_LANGUAGE);
					primitives["System.Single".ToLower()] = type;
					primitives["real48"] = type;
					primitives["single"] = type;
					type = new AptTypeImpl(AptObject_Fields.DOUBLE_TYPE, AptObject_Fields.DELPHI_LANGUAGE);
					primitives["System.Double".ToLower()] = type;
					primitives["double"] = type;
					primitives["extended"] = type;
					primitives["real"] = type;
					type = new AptTypeImpl(AptObject_Fields.DECIMAL_TYPE, AptObject_Fields.DELPHI_LANGUAGE);
					primitives["System.Decimal".ToLower()] = type;
					primitives["currency"] = type;
				}
				else if ("cpp".Equals(language))
				{
					type = null;
					// Keys hold exact spellings with single spaces, so "unsigned  int" with two
					// spaces, or "int unsigned", finds nothing.
					primitives["bool"] = new AptTypeImpl(AptObject_Fields.BOOLEAN_TYPE, AptObject_Fields.CPP_LANGUAGE);
					type = new AptTypeImpl(AptObject_Fields.BYTE_TYPE, AptObject_Fields.CPP_LANGUAGE);
					primitives["char"] = type;
					primitives["signed char"] = type;
					// The unsigned variants are separate objects from the signed ones, but they
					// are still among the Values and so get the const or volatile mark below.
					primitives["unsigned char"] = new AptTypeImpl(AptObject_Fields.UBYTE_TYPE, AptObject_Fields.CPP_LANGUAGE);
					type = new AptTypeImpl(AptObject_Fields.CHAR_TYPE, AptObject_Fields.CPP_LANGUAGE);
					primitives["wchar_t"] = type;
					type = new AptTypeImpl(AptObject_Fields.SHORT_TYPE, AptObject_Fields.CPP_LANGUAGE);
					primitives["short"] = type;
					primitives["signed short"] = type;
					primitives["unsigned short"] = new AptTypeImpl(AptObject_Fields.USHORT_TYPE, AptObject_Fields.CPP_LANGUAGE);
					type = new AptTypeImpl(AptObject_Fields.INT_TYPE, AptObject_Fields.CPP_LANGUAGE);
					// Here "long" is the INT kind and only "long long" reaches LONG, whereas in
					// csharp and vbnet "long" maps to LONG.
					primitives["int"] = type;
					primitives["signed int"] = type;
					primitives["long"] = type;
					primitives["signed long"] = type;
					type = new AptTypeImpl(AptObject_Fields.UINT_TYPE, AptObject_Fields.CPP_LANGUAGE);
					primitives["unsigned int"] = type;
					primitives["size_t"] = type;
					primitives["unsigned long"] = type;
					type = new AptTypeImpl(AptObject_Fields.LONG_TYPE, AptObject_Fields.CPP_LANGUAGE);
					primitives["long long"] = type;
					primitives["signed long long"] = type;
					primitives["unsigned long long"] = new AptTypeImpl(AptObject_Fields.ULONG_TYPE, AptObject_Fields.CPP_LANGUAGE);
					type = new AptTypeImpl(AptObject_Fields.FLOAT_TYPE, AptObject_Fields.CPP_LANGUAGE);
					primitives["float"] = type;
					primitives["signed float"] = type;
					primitives["unsigned float"] = type;
					primitives["long float"] = type;
					primitives["signed long float"] = type;
					primitives["unsigned long float"] = type;
					type = new AptTypeImpl(AptObject_Fields.DOUBLE_TYPE, AptObject_Fields.CPP_LANGUAGE);
					primitives["double"] = type;
					primitives["signed double"] = type;
					primitives["unsigned double"] = type;
					primitives["long double"] = type;
					primitives["signed long double"] = type;
					primitives["unsigned long double"] = type;
					// Each table is built from fresh objects, so marking the types of the "const
					// cpp" table leaves the plain "cpp" table unmarked. An object stored under
					// several keys is visited once per key, which just sets the same flag again.
					if (isConst)
					{

						// The loop changes only the objects and not the Hashtable, so the
						// enumeration over Values stays valid.
						foreach (var entry in primitives.Values)
                        {
                            object primitive = entry;
                            type = (AptTypeImpl)primitive;
                            type.setConst(true);

                        }
					}
					else if (isVolatile)
					{

						foreach (var entry in primitives.Values)
						{
							object primitive = entry;
							type = (AptTypeImpl)primitive;
							type.setVolatile(true);

						}
					}
					// Void is added after the loops so they never flag the shared void.
					primitives["void"] = AptTypeImpl.Void;
				}
				else if ("java".Equals(language))
				{
					// Each java name gets its own object, and there are no qualified System names.
					primitives["void"] = AptTypeImpl.Void;
					primitives["byte"] = new AptTypeImpl(AptObject_Fields.BYTE_TYPE, AptObject_Fields.JAVA_LANGUAGE);
					primitives["char"] = new AptTypeImpl(AptObject_Fields.CHAR_TYPE, AptObject_Fields.JAVA_LANGUAGE);
					primitives["boolean"] = new AptTypeImpl(AptObject_Fields.BOOLEAN_TYPE, AptObject_Fields.JAVA_LANGUAGE);
					primitives["short"] = new AptTypeImpl(AptObject_Fields.SHORT_TYPE, AptObject_Fields.JAVA_LANGUAGE);
					primitives["int"] = new AptTypeImpl(AptObject_Fields.INT_TYPE, AptObject_Fields.JAVA_LANGUAGE);
					primitives["long"] = new AptTypeImpl(AptObject_Fields.LONG_TYPE, AptObject_Fields.JAVA_LANGUAGE);
					primitives["float"] = new AptTypeImpl(AptObject_Fields.FLOAT_TYPE, AptObject_Fields.JAVA_LANGUAGE);
					primitives["double"] = new AptTypeImpl(AptObject_Fields.DOUBLE_TYPE, AptObject_Fields.JAVA_LANGUAGE);
				}
				else if ("csharp".Equals(language) || "msil".Equals(language))
				{
					// This branch serves both csharp and msil, and every type carries the csharp
					// language. Each language is still cached under its own key, so the two get
					// distinct objects.
					type = null;
					primitives["void"] = AptTypeImpl.Void;
					primitives["System.Void"] = AptTypeImpl.Void;
					type = new AptTypeImpl(AptObject_Fields.UBYTE_TYPE, AptObject_Fields.CSHARP_LANGUAGE);
					primitives["System.Byte"] = type;
					primitives["byte"] = type;
					type = new AptTypeImpl(AptObject_Fields.BYTE_TYPE, AptObject_Fields.CSHARP_LANGUAGE);
					primitives["System.SByte"] = type;
					primitives["sbyte"] = type;
					type = new AptTypeImpl(AptObject_Fields.CHAR_TYPE, AptObject_Fields.CSHARP_LANGUAGE);
					primitives["System.Char"] = type;
					primitives["char"] = type;
					type = new AptTypeImpl(AptObject_Fields.BOOLEAN_TYPE, AptObject_Fields.CSHARP_LANGUAGE);
					primitives["System.Boolean"] = type;
					primitives["bool"] = type;
					type = new AptTypeImpl(AptObject_Fields.SHORT_TYPE, AptObject_Fields.CSHARP_LANGUAGE);
					primitives["System.Int16"] = type;
					primitives["short"] = type;
					type = new AptTypeImpl(AptObject_Fields.USHORT_TYPE, AptObject_Fields.CSHARP_LANGUAGE);
					primitives["System.UInt16"] = type;
					primitives["ushort"] = type;
					type = new AptTypeImpl(AptObject_Fields.INT_TYPE, AptObject_Fields.CSHARP_LANGUAGE);
					primitives["System.Int32"] = type;
					primitives["int"] = type;
					type = new AptTypeImpl(AptObject_Fields.UINT_TYPE, AptObject_Fields.CSHARP_LANGUAGE);
					primitives["System.UInt32"] = type;
					primitives["uint"] = type;
					type = new AptTypeImpl(AptObject_Fields.LONG_TYPE, AptObject_Fields.CSHARP_LANGUAGE);
					primitives["System.Int64"] = type;
					primitives["long"] = type;
					type = new AptTypeImpl(AptObject_Fields.ULONG_TYPE, AptObject_Fields.CSHARP_LANGUAGE);
					primitives["System.UInt64"] = type;
					primitives["ulong"] = type;
					type = new AptTypeImpl(AptObject_Fields.FLOAT_TYPE, AptObject_Fields.CSHARP_LANGUAGE);
					primitives["System.Single"] = type;
					primitives["float"] = type;
					type = new AptTypeImpl(AptObject_Fields.DOUBLE_TYPE, AptObject_Fields.CSHARP_LANGUAGE);
					primitives["System.Double"] = type;
					primitives["double"] = type;
					// The qualified name resolves to the shared AptTypeImpl.Decimal, while
					// "decimal" gets a new csharp object, so the two spellings return different
					// instances.
					primitives["System.Decimal"] = AptTypeImpl.Decimal;
					type = new AptTypeImpl(AptObject_Fields.DECIMAL_TYPE, AptObject_Fields.CSHARP_LANGUAGE);
					primitives["decimal"] = type;
				}
				else if ("vbnet".Equals(language))
				{
					type = null;
					// There is no short "void" key, so "System.Void" is cut to "void", misses, and
					// then resolves through "system.void".
					primitives["System.Void".ToLower()] = AptTypeImpl.Void;
					type = new AptTypeImpl(AptObject_Fields.UBYTE_TYPE, AptObject_Fields.VBNET_LANGUAGE);
					primitives["System.Byte".ToLower()] = type;
					primitives["byte"] = type;
					type = new AptTypeImpl(AptObject_Fields.BYTE_TYPE, AptObject_Fields.VBNET_LANGUAGE);
					primitives["System.SByte".ToLower()] = type;
					primitives["sbyte"] = type;
					type = new AptTypeImpl(AptObject_Fields.CHAR_TYPE, AptObject_Fields.VBNET_LANGUAGE);
					primitives["System.Char".ToLower()] = type;
					primitives["char"] = type;
					type = new AptTypeImpl(AptObject_Fields.BOOLEAN_TYPE, AptObject_Fields.VBNET_LANGUAGE);
					primitives["System.Boolean".ToLower()] = type;
					primitives["boolean"] = type;
					type = new AptTypeImpl(AptObject_Fields.SHORT_TYPE, AptObject_Fields.VBNET_LANGUAGE);
					primitives["System.Int16".ToLower()] = type;
					primitives["short"] = type;
					type = new AptTypeImpl(AptObject_Fields.USHORT_TYPE, AptObject_Fields.VBNET_LANGUAGE);
					primitives["System.UInt16".ToLower()] = type;
					primitives["ushort"] = type;
					type = new AptTypeImpl(AptObject_Fields.INT_TYPE, AptObject_Fields.VBNET_LANGUAGE);
					primitives["System.Int32".ToLower()] = type;
					// A VB "Integer" lowers to "integer" and hits directly, without needing the
					// qualified fallback.
					primitives["integer"] = type;
					type = new AptTypeImpl(AptObject_Fields.UINT_TYPE, AptObject_Fields.VBNET_LANGUAGE);
					primitives["System.UInt32".ToLower()] = type;
					primitives["uinteger"] = type;
					type = new AptTypeImpl(AptObject_Fields.LONG_TYPE, AptObject_Fields.VBNET_LANGUAGE);
					primitives["System.Int64".ToLower()] = type;
					primitives["long"] = type;
					type = new AptTypeImpl(AptObject_Fields.ULONG_TYPE, AptObject_Fields.VBNET_LANGUAGE);
					primitives["System.UInt64".ToLower()] = type;
					primitives["ulong"] = type;
					type = new AptTypeImpl(AptObject_Fields.FLOAT_TYPE, AptObject_Fields.VBNET_LANGUAGE);
					primitives["System.Single".ToLower()] = type;
					primitives["single"] = type;
					type = new AptTypeImpl(AptObject_Fields.DOUBLE_TYPE, AptObject_Fields.VBNET_LANGUAGE);
					primitives["System.Double".ToLower()] = type;
					primitives["double"] = type;
					type = new AptTypeImpl(AptObject_Fields.DECIMAL_TYPE, AptObject_Fields.VBNET_LANGUAGE);
					primitives["System.Decimal".ToLower()] = type;
					primitives["decimal"] = type;
					// Date is the only kind 414 entry shown here. "System.DateTime" is looked up
					// as "datetime" first and then resolves through its qualified key.
					type = new AptTypeImpl(AptObject_Fields.DATE_TYPE, AptObject_Fields.VBNET_LANGUAGE);
					primitives["date"] = type;
					primitives["System.DateTime".ToLower()] = type;
				}
				// The table is stored only after it is fully filled, so a later call for the same
				// key returns this exact Hashtable and its objects without rebuilding.
				primitiveTypes[table] = primitives;
			}
			return primitives;
		}
	}
}
