// Stand-in for the host IDE's Delphi symbols (Elrevia.Delphi): what the parser knows of a declared
// name (its kind, flags and type name). The host's compiler resolves far more; the stand-in records
// only what a declaration itself says.
using System;
using Elrevia.Studio.Delphi.STAPI;

namespace Elrevia.Delphi
{
	public enum SymKind
	{
		Unknown,
		Namespace,
		Type,
		NestedType,
		GenericType,
		GenericTypeParameter,
		Constant,
		TypedConstant,
		Variable,
		ThreadVariable,
		ExceptionVariable,
		Field,
		Property,
		Procedure,
		Function,
		Method,
		OverloadedProc,
		Operator,
		Constructor,
		Destructor,
		FunctionResult,
		ValueParameter,
		VariableParameter,
		ConstParameter,
		OutVariableParameter,
		identifier_
	}

	[Flags]
	public enum SymFlags
	{
		None = 0,
		Field = 0x1,
		Class = 0x2,
		Array = 0x4,
		Dispinterface = 0x8,
		Fake = 0x10
	}

	public enum TypeForm
	{
		Unknown,
		Char,
		EnumType,
		SetType,
		PointerType,
		ArrayType,
		RecordType,
		ObjectType,
		ProcedureType,
		GenericTypeParameter,
		/// <summary>A type the parser knows by its name only (it does not compile the units it names).</summary>
		Named,
		tfEnum = EnumType,
		tfPointer = PointerType,
		tfArray = ArrayType
	}

	public enum SymbolVisibility
	{
		Default,
		Private,
		Protected,
		Public,
		Published,
		Automated,
		StrictPrivate,
		StrictProtected,
		DEFAULT = Default,
		PRIVATE = Private,
		PROTECTED = Protected,
		PUBLISHED = Published,
		STRICT_PRIVATE = StrictPrivate,
		STRICT_PROTECTED = StrictProtected,
		Strict = StrictPrivate
	}

	[System.Serializable]
	public class Symbol : IDelphiSymbol
	{
		/// <summary>Flag names as the symbol spells them.</summary>
		public static class SYMF
		{
			public const SymFlags NONE = SymFlags.None;
			public const SymFlags FIELD = SymFlags.Field;
			public const SymFlags CLASS = SymFlags.Class;
		}

		public SymKind Kind;
		public string Name;
		public SymFlags Flags;
		public SymType SymType;
		public Symbol Container;
		public Symbol GenericTypeSymbol;
		public SymbolVisibility Visibility;
		public object Data;

		public Symbol(SymKind kind, string name, SymFlags flags)
		{
			Kind = kind;
			Name = name;
			Flags = flags;
		}

		public string FullName
		{
			get { return Container == null ? Name : Container.FullName + "." + Name; }
		}

		public bool ContainsFlag(SymFlags flag)
		{
			return (Flags & flag) != 0;
		}
	}

	[System.Serializable]
	public class SymType : IDelphiSymType
	{
		public TypeForm Form;
		public string Name;
		public Symbol Symbol;
		public SymType Container;

		public SymType(SymKind kind, string name)
		{
			Name = name;
			if (name != null)
				Symbol = new Symbol(kind, name, SymFlags.None);
		}

		public string FullName
		{
			get { return Container == null ? Name : Container.FullName + "." + Name; }
		}
	}
}

namespace Elrevia.Delphi
{
	/// <summary>A unit the compiler knows of.</summary>
	[System.Serializable]
	public class Unit : IDelphiSymType
	{
		public string Name;
	}

	/// <summary>A unit compiled from source in the project.</summary>
	[System.Serializable]
	public class SourceUnitType : Unit
	{
	}
}

namespace Elrevia.Delphi
{
	using System.Collections;

	[System.Serializable]
	public class PointerType : SymType
	{
		public SymType BaseType;
		public PointerType(string name, SymType baseType) : base(SymKind.Type, name) { Form = TypeForm.PointerType; BaseType = baseType; }
	}

	[System.Serializable]
	public class BaseOrdType : SymType
	{
		public SymType BaseType;
		public BaseOrdType(string name, SymType baseType) : base(SymKind.Type, name) { BaseType = baseType; }
	}

	[System.Serializable]
	public class ArrayType : SymType
	{
		public SymType ElementType;
		public ArrayType(string name, SymType elementType) : base(SymKind.Type, name) { Form = TypeForm.ArrayType; ElementType = elementType; }
	}

	[System.Serializable]
	public class ParameterizedArrayType : ArrayType
	{
		public ArrayList TypeParams = new ArrayList();
		public ParameterizedArrayType(string name, SymType elementType) : base(name, elementType) { }
	}

	[System.Serializable]
	public class SetType : BaseOrdType
	{
		public SymType ElementType;
		public SetType(string name, SymType elementType) : base(name, null) { Form = TypeForm.SetType; ElementType = elementType; }
	}

	/// <summary>A record, class or interface type: its members by name.</summary>
	[System.Serializable]
	public class AggregateType : SymType
	{
		public Hashtable childSymbols = new Hashtable();
		public AggregateType(string name) : base(SymKind.Type, name) { }
	}

	[System.Serializable]
	public class CompilerObjectType : AggregateType
	{
		public ArrayList TypeParams = new ArrayList();
		public CompilerObjectType(string name) : base(name) { Form = TypeForm.ObjectType; }
	}

	/// <summary>An instance of a generic type: the generic type's symbol and the type arguments.</summary>
	[System.Serializable]
	public class ParameterizedObjectType : CompilerObjectType
	{
		public ParameterizedObjectType(string name) : base(name) { }
	}

	/// <summary>The type of a routine: whether it returns a value, and its parameters.</summary>
	[System.Serializable]
	public class ProcedureType : SymType
	{
		[Flags]
		public enum Flag
		{
			None = 0,
			IsFunction = 0x1,
			OfObject = 0x2
		}

		public Flag Flags;
		readonly ArrayList parameters = new ArrayList();

		public ProcedureType(string name, Flag flags) : base(SymKind.Type, name)
		{
			Form = TypeForm.ProcedureType;
			Flags = flags;
		}

		public int ParamCount { get { return parameters.Count; } }

		public Symbol GetParam(int index) { return (Symbol)parameters[index]; }

		public void AddParam(Symbol parameter) { parameters.Add(parameter); }
	}
}
