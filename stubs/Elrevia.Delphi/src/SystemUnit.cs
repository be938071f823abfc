// Stand-in for the System unit the host's compiler knows without reading its source: the types a
// Delphi unit uses without declaring them, and the constants True and False, as symbols of the unit
// System. Every unit's names are looked up in it last; the node helper lists it as a compiled unit.
using System;
using System.Collections;

namespace Elrevia.Delphi
{
	static class SystemUnit
	{
		internal static readonly Unit Unit = new Unit { Name = "System" };
		internal static readonly Symbol Namespace = new Symbol(SymKind.Namespace, "System", SymFlags.None);
		/// <summary>The unit's names: its types and constants.</summary>
		internal static readonly Hashtable Names = new Hashtable(StringComparer.OrdinalIgnoreCase);
		/// <summary>The type symbols, as the compiled unit lists them.</summary>
		internal static readonly ArrayList Types = new ArrayList();
		static readonly SymType unitType = new SymType(SymKind.Namespace, "System");

		static SystemUnit()
		{
			foreach (string name in new[] { "Integer", "Cardinal", "ShortInt", "SmallInt", "LongInt", "Int64", "Byte", "Word", "LongWord", "UInt64",
				"NativeInt", "NativeUInt", "Boolean", "ByteBool", "WordBool", "LongBool", "Single", "Double", "Extended", "Real", "Currency", "Comp",
				"string", "AnsiString", "WideString", "UnicodeString", "ShortString", "Variant", "OleVariant", "TDateTime" })
				Declare(new SymType(SymKind.Type, name) { Form = TypeForm.RecordType });
			foreach (string name in new[] { "Char", "AnsiChar", "WideChar" })
				Declare(new SymType(SymKind.Type, name) { Form = TypeForm.Char });
			Declare(new PointerType("Pointer", null));
			Declare(new SymType(SymKind.Type, "TObject") { Form = TypeForm.ObjectType });
			foreach (string name in new[] { "True", "False" })
			{
				Symbol constant = new Symbol(SymKind.Constant, name, SymFlags.None);
				constant.Container = Namespace;
				constant.SymType = Type("Boolean");
				Names[name] = constant;
			}
		}

		static void Declare(SymType type)
		{
			type.Symbol.Container = Namespace;
			type.Symbol.SymType = type;
			type.Container = unitType;
			Names[type.Name] = type.Symbol;
			Types.Add(type.Symbol);
		}

		/// <summary>The System type of a name ("Integer", "Boolean", ...).</summary>
		internal static SymType Type(string name)
		{
			return ((Symbol)Names[name]).SymType;
		}
	}
}
