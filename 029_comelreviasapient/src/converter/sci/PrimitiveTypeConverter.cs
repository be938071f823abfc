using System;
using System.Collections;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.internals.apt;
namespace com.elrevia.sapient.converter.sci
{
	/// <summary>
	/// Maps built-in type names to type descriptors. Each lookup table is built on first use and
	/// cached per language and qualifier.
	/// </summary>
	public class PrimitiveTypeConverter
	{
		private SciSourceAccessor sourceAccessor;
		private Hashtable primitiveTypes = new Hashtable();
		
		public PrimitiveTypeConverter(SciSourceAccessor sourceAccessor)
		{
			this.sourceAccessor = sourceAccessor;
		}
		
		/// <summary>
		/// Returns null when the name is null, the language is not handled, or the name has no
		/// table entry. Java, C#, C++ and MSIL names must match exactly. VB.NET and Delphi names
		/// lose their namespace prefix and are lowercased first.
		/// </summary>
		protected internal AptTypeImpl getPrimitiveType(System.String language, System.String canonicalTypeName, AptExpression range, bool isConst, bool isVolatile)
		{
			AptTypeImpl primitiveType = null;
			if (canonicalTypeName != null)
			{
				if ("java".Equals(language) || "csharp".Equals(language) || "cpp".Equals(language) || "msil".Equals(language))
				{
					primitiveType = (AptTypeImpl) getPrimitives(language, isConst, isVolatile)[canonicalTypeName];
				}
				else if ("vbnet".Equals(language) || "delphi".Equals(language))
				{
					System.String name = canonicalTypeName;
					// A bare "System" is only a namespace and never a type, so it returns early.
					// Without this check, the Substring below would throw, because it skips one
					// extra character for the dot.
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
					// The table keys for these two languages are all lowercase, so the name is
					// lowercased to match.
					primitiveType = (AptTypeImpl) getPrimitives(language, isConst, isVolatile)[name.ToLower()];
					if (primitiveType == null)
					{
						primitiveType = (AptTypeImpl) getPrimitives(language, isConst, isVolatile)[("System." + name).ToLower()];
					}
				}
			}
			// A range wraps the kind and language in a new range type. The const and volatile
			// flags of the cached entry are not carried over.
			if (range != null && primitiveType != null)
			{
				primitiveType = new AptRangeTypeImpl(primitiveType.Kind, primitiveType.Language, range);
			}
			return primitiveType;
		}
		
		/// <summary>
		/// The cache key is the language, optionally prefixed with "const " or "volatile ". Const
		/// takes precedence when both flags are set. The returned table is shared, so callers must
		/// not modify it.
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
				// Aliases that are assigned the same instance share one descriptor object.
				if ("delphi".Equals(language))
				{
					type = null;
					// The empty name maps to void, so a Delphi procedure with no return type
					// resolves to void.
					primitives[""] = AptTypeImpl.Void;
					primitives["System.Void".ToLower()] = AptTypeImpl.Void;
					type = new AptTypeImpl(403, 16);
					primitives["System.Byte".ToLower()] = type;
					primitives["byte"] = type;
					primitives["ansichar"] = type;
					type = new AptTypeImpl(402, 16);
					primitives["System.SByte".ToLower()] = type;
					primitives["shortint"] = type;
					type = new AptTypeImpl(406, 16);
					primitives["System.Char".ToLower()] = type;
					primitives["char"] = type;
					primitives["widechar"] = type;
					// Every Delphi boolean width shares one descriptor.
					type = new AptTypeImpl(413, 16);
					primitives["System.Boolean".ToLower()] = type;
					primitives["boolean"] = type;
					primitives["bytebool"] = type;
					primitives["wordbool"] = type;
					primitives["longbool"] = type;
					// The qualified keys such as "system.smallint" are reached through the
					// fallback lookup in getPrimitiveType after the "System." prefix is removed.
					type = new AptTypeImpl(404, 16);
					primitives["System.Int16".ToLower()] = type;
					primitives["System.Smallint".ToLower()] = type;
					primitives["smallint"] = type;
					type = new AptTypeImpl(405, 16);
					primitives["System.UInt16".ToLower()] = type;
					primitives["System.Word".ToLower()] = type;
					primitives["word"] = type;
					type = new AptTypeImpl(407, 16);
					primitives["System.Int32".ToLower()] = type;
					primitives["System.Integer".ToLower()] = type;
					primitives["integer"] = type;
					primitives["longint"] = type;
					type = new AptTypeImpl(408, 16);
					primitives["System.UInt32".ToLower()] = type;
					primitives["System.Cardinal".ToLower()] = type;
					primitives["cardinal"] = type;
					primitives["longword"] = type;
					type = new AptTypeImpl(409, 16);
					primitives["System.Int64".ToLower()] = type;
					primitives["int64"] = type;
					primitives["comp"] = type;
					type = new AptTypeImpl(410, 16);
					primitives["System.UInt64".ToLower()] = type;
					type = new AptTypeImpl(411, 16);
					primitives["System.Single".ToLower()] = type;
					primitives["real48"] = type;
					primitives["single"] = type;
					type = new AptTypeImpl(412, 16);
					primitives["System.Double".ToLower()] = type;
					primitives["double"] = type;
					primitives["extended"] = type;
					primitives["real"] = type;
					type = new AptTypeImpl(415, 16);
					primitives["System.Decimal".ToLower()] = type;
					primitives["currency"] = type;
				}
				else if ("cpp".Equals(language))
				{
					// Only the C++ tables apply const and volatile to their entries. For the other
					// languages, the separate cache entries hold the same unqualified types.
					type = null;
					primitives["bool"] = new AptTypeImpl(413, 32);
					type = new AptTypeImpl(402, 32);
					primitives["char"] = type;
					primitives["signed char"] = type;
					primitives["unsigned char"] = new AptTypeImpl(403, 32);
					type = new AptTypeImpl(406, 32);
					primitives["wchar_t"] = type;
					type = new AptTypeImpl(404, 32);
					primitives["short"] = type;
					primitives["signed short"] = type;
					primitives["unsigned short"] = new AptTypeImpl(405, 32);
					type = new AptTypeImpl(407, 32);
					primitives["int"] = type;
					primitives["signed int"] = type;
					primitives["long"] = type;
					primitives["signed long"] = type;
					type = new AptTypeImpl(408, 32);
					primitives["unsigned int"] = type;
					primitives["size_t"] = type;
					primitives["unsigned long"] = type;
					type = new AptTypeImpl(409, 32);
					primitives["long long"] = type;
					primitives["signed long long"] = type;
					primitives["unsigned long long"] = new AptTypeImpl(410, 32);
					type = new AptTypeImpl(411, 32);
					primitives["float"] = type;
					primitives["signed float"] = type;
					primitives["unsigned float"] = type;
					primitives["long float"] = type;
					primitives["signed long float"] = type;
					primitives["unsigned long float"] = type;
					type = new AptTypeImpl(412, 32);
					primitives["double"] = type;
					primitives["signed double"] = type;
					primitives["unsigned double"] = type;
					primitives["long double"] = type;
					primitives["signed long double"] = type;
					primitives["unsigned long double"] = type;
					// Each shared instance appears under several keys, so it is flagged once per
					// key. Setting the same flag repeatedly leaves the result unchanged.
					if (isConst)
					{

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
					// For Java, this single table is also used for every const and volatile key.
					primitives["void"] = AptTypeImpl.Void;
					primitives["byte"] = new AptTypeImpl(402, 1);
					primitives["char"] = new AptTypeImpl(406, 1);
					primitives["boolean"] = new AptTypeImpl(413, 1);
					primitives["short"] = new AptTypeImpl(404, 1);
					primitives["int"] = new AptTypeImpl(407, 1);
					primitives["long"] = new AptTypeImpl(409, 1);
					primitives["float"] = new AptTypeImpl(411, 1);
					primitives["double"] = new AptTypeImpl(412, 1);
				}
				else if ("csharp".Equals(language) || "msil".Equals(language))
				{
					type = null;
					primitives["void"] = AptTypeImpl.Void;
					primitives["System.Void"] = AptTypeImpl.Void;
					type = new AptTypeImpl(403, 2);
					primitives["System.Byte"] = type;
					primitives["byte"] = type;
					type = new AptTypeImpl(402, 2);
					primitives["System.SByte"] = type;
					primitives["sbyte"] = type;
					type = new AptTypeImpl(406, 2);
					primitives["System.Char"] = type;
					primitives["char"] = type;
					type = new AptTypeImpl(413, 2);
					primitives["System.Boolean"] = type;
					primitives["bool"] = type;
					type = new AptTypeImpl(404, 2);
					primitives["System.Int16"] = type;
					primitives["short"] = type;
					type = new AptTypeImpl(405, 2);
					primitives["System.UInt16"] = type;
					primitives["ushort"] = type;
					type = new AptTypeImpl(407, 2);
					primitives["System.Int32"] = type;
					primitives["int"] = type;
					type = new AptTypeImpl(408, 2);
					primitives["System.UInt32"] = type;
					primitives["uint"] = type;
					type = new AptTypeImpl(409, 2);
					primitives["System.Int64"] = type;
					primitives["long"] = type;
					type = new AptTypeImpl(410, 2);
					primitives["System.UInt64"] = type;
					primitives["ulong"] = type;
					type = new AptTypeImpl(411, 2);
					primitives["System.Single"] = type;
					primitives["float"] = type;
					type = new AptTypeImpl(412, 2);
					primitives["System.Double"] = type;
					primitives["double"] = type;
					// "System.Decimal" maps to the shared AptTypeImpl.Decimal, while "decimal"
					// gets a new 415 descriptor. The two spellings therefore give different
					// objects.
					primitives["System.Decimal"] = AptTypeImpl.Decimal;
					type = new AptTypeImpl(415, 2);
					primitives["decimal"] = type;
				}
				else if ("vbnet".Equals(language))
				{
					type = null;
					// VB.NET has no key for the bare "void".
					primitives["System.Void".ToLower()] = AptTypeImpl.Void;
					type = new AptTypeImpl(403, 4);
					primitives["System.Byte".ToLower()] = type;
					primitives["byte"] = type;
					type = new AptTypeImpl(402, 4);
					primitives["System.SByte".ToLower()] = type;
					primitives["sbyte"] = type;
					type = new AptTypeImpl(406, 4);
					primitives["System.Char".ToLower()] = type;
					primitives["char"] = type;
					type = new AptTypeImpl(413, 4);
					primitives["System.Boolean".ToLower()] = type;
					primitives["boolean"] = type;
					type = new AptTypeImpl(404, 4);
					primitives["System.Int16".ToLower()] = type;
					primitives["short"] = type;
					type = new AptTypeImpl(405, 4);
					primitives["System.UInt16".ToLower()] = type;
					primitives["ushort"] = type;
					type = new AptTypeImpl(407, 4);
					primitives["System.Int32".ToLower()] = type;
					primitives["integer"] = type;
					type = new AptTypeImpl(408, 4);
					primitives["System.UInt32".ToLower()] = type;
					primitives["uinteger"] = type;
					type = new AptTypeImpl(409, 4);
					primitives["System.Int64".ToLower()] = type;
					primitives["long"] = type;
					type = new AptTypeImpl(410, 4);
					primitives["System.UInt64".ToLower()] = type;
					primitives["ulong"] = type;
					type = new AptTypeImpl(411, 4);
					primitives["System.Single".ToLower()] = type;
					primitives["single"] = type;
					type = new AptTypeImpl(412, 4);
					primitives["System.Double".ToLower()] = type;
					primitives["double"] = type;
					type = new AptTypeImpl(415, 4);
					primitives["System.Decimal".ToLower()] = type;
					primitives["decimal"] = type;
					// Date is the only kind 414 entry shown here. "System.DateTime" is looked up
					// as "datetime" first and then resolves through its qualified key.
					type = new AptTypeImpl(414, 4);
					primitives["date"] = type;
					primitives["System.DateTime".ToLower()] = type;
				}
				// The table is stored only after it is fully built. Concurrent callers are not
				// synchronized and could each build and store their own copy.
				primitiveTypes[table] = primitives;
			}
			return primitives;
		}
	}
}
