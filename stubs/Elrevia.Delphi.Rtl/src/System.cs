// Stand-in for the host's Delphi runtime library, System unit (namespace Elrevia.Delphi): the runtime attributes,
// the class references (TClass), the TObject helper, TDateTime and the unit functions 033 (Elrevia.Vcl) calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Elrevia.Vcl")]

namespace Elrevia.Delphi
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class TUnitNameAttribute : Attribute
    {
        public TUnitNameAttribute(string UnitName) { this.UnitName = UnitName; }
        public string UnitName { get; private set; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class TMethodAttribute : Attribute
    {
        public TMethodAttribute(uint Kind) { this.Kind = Kind; }
        public TMethodAttribute(TMethodKind Kind) { this.Kind = (uint) Kind; }
        public uint Kind { get; private set; }
    }

    public enum TMethodKinds { mkProcedure, mkFunction, mkConstructor, mkDestructor, mkClassProcedure, mkClassFunction, mkClassConstructor, mkClassDestructor, mkOperatorOverload, mkSafeProcedure, mkSafeFunction, mkClass }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class TAliasTypeAttribute : Attribute
    {
        public TAliasTypeAttribute(Type AliasType) { this.AliasType = AliasType; }
        public Type AliasType { get; private set; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class TAliasAttribute : Attribute
    {
        public TAliasAttribute(Type AliasedType) { this.AliasedType = AliasedType; }
        public Type AliasedType { get; private set; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class TSetElementTypeAttribute : Attribute
    {
        public TSetElementTypeAttribute(Type ElementType) { this.ElementType = ElementType; }
        public Type ElementType { get; private set; }
    }

    /// <summary>Marks a parameter or result that holds a Delphi Variant.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class VariantAttribute : Attribute { }

    /// <summary>Marks a parameter that holds a Delphi interface reference.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class IInterfaceAttribute : Attribute { }

    /// <summary>Base of the types that give another type a unique Delphi name.</summary>
    public class TUniqueTypeModifier { }

    public struct AnsiChar
    {
        public byte Value;
    }

    /// <summary>TDateTime: days since 1899-12-30, the fraction the time of day.</summary>
    public struct TDateTime
    {
        double FValue;
        public TDateTime(double Value) { FValue = Value; }
        public static explicit operator TDateTime(double Value) { return new TDateTime(Value); }
        public static implicit operator double(TDateTime Value) { return Value.FValue; }
        public static bool operator ==(TDateTime Left, TDateTime Right) { return Left.FValue == Right.FValue; }
        public static bool operator !=(TDateTime Left, TDateTime Right) { return Left.FValue != Right.FValue; }
        public override bool Equals(object Obj) { return Obj is TDateTime && ((TDateTime) Obj).FValue == FValue; }
        public override int GetHashCode() { return FValue.GetHashCode(); }

        /// <summary>The time-of-day part (the fraction).</summary>
        public TDateTime Time() { return new TDateTime(Math.Abs(FValue - Math.Truncate(FValue))); }
        public static TDateTime FromDateTime(DateTime Value) { return new TDateTime(Value.ToOADate()); }
        public DateTime ToDateTime() { return DateTime.FromOADate(FValue); }
        public override string ToString() { return ToDateTime().ToString(); }
    }

    /// <summary>Delphi's Currency: a fixed-point number with 4 decimals, held as a decimal.</summary>
    public struct Currency
    {
        readonly decimal FValue;
        public Currency(decimal Value) { FValue = decimal.Round(Value, 4); }
        public static Currency FromOACurrency(long Value) { return new Currency(decimal.FromOACurrency(Value)); }
        public long ToOACurrency() { return decimal.ToOACurrency(FValue); }
        public static implicit operator decimal(Currency Value) { return Value.FValue; }
        public static explicit operator Currency(decimal Value) { return new Currency(Value); }
        public override string ToString() { return FValue.ToString(); }
    }

    /// <summary>A class reference: the type of the instances it makes and its parent class reference.</summary>
    public class TClass
    {
        RuntimeTypeHandle FHandle;
        protected internal TClass FClassParent;

        public TClass() { }
        internal TClass(Type InstanceType) { FHandle = InstanceType.TypeHandle; }

        /// <summary>The type this class reference makes; setting it makes this the type's class reference.</summary>
        protected internal RuntimeTypeHandle FInstanceTypeHandle
        {
            get { return FHandle; }
            set
            {
                FHandle = value;
                TObjectHelper.Register(this);
            }
        }

        public Type InstanceType { get { return Type.GetTypeFromHandle(FInstanceTypeHandle); } }

        /// <summary>The virtual constructor of component classes: makes an instance owned by AOwner.</summary>
        public virtual object CreateInstance(Component AOwner)
        {
            return Activator.CreateInstance(InstanceType, AOwner);
        }
    }

    /// <summary>Class reference of the classes that descend straight from TObject.</summary>
    public class __na21253d601aa31a4612b438b : TClass
    {
        public __na21253d601aa31a4612b438b() { }
        internal __na21253d601aa31a4612b438b(Type InstanceType) : base(InstanceType) { }
    }

    /// <summary>Class reference of the persistent classes.</summary>
    public class _di_TClass : __na21253d601aa31a4612b438b
    {
        public _di_TClass() { }
        internal _di_TClass(Type InstanceType) : base(InstanceType) { }
    }

    /// <summary>The TObject members every class gets: class references, names, inheritance, Free.</summary>
    public static class TObjectHelper
    {
        // Every class reference made, by the type it makes (a subclass's passes through its parent's type first).
        static readonly Dictionary<Type, List<TClass>> ClassRefs = new Dictionary<Type, List<TClass>>();

        internal static void Register(TClass AClass)
        {
            lock (ClassRefs)
            {
                List<TClass> List;
                if (!ClassRefs.TryGetValue(AClass.InstanceType, out List))
                    ClassRefs[AClass.InstanceType] = List = new List<TClass>();
                List.Remove(AClass);
                List.Add(AClass);
            }
        }

        static TClass Registered(Type AType)
        {
            lock (ClassRefs)
            {
                List<TClass> List;
                if (ClassRefs.TryGetValue(AType, out List))
                    for (int I = List.Count - 1; I >= 0; I--)
                        if (List[I].InstanceType == AType)
                            return List[I];
                return null;
            }
        }

        /// <summary>
        /// The class reference of AType: the one its class declares (its class constructor makes it), else a plain one.
        /// </summary>
        internal static TClass ClassOf(Type AType)
        {
            if (AType == null)
                return null;
            TClass Result = Registered(AType);
            if (Result != null)
                return Result;
            foreach (Type Nested in AType.GetNestedTypes(BindingFlags.Public | BindingFlags.NonPublic))
                if (typeof(TClass).IsAssignableFrom(Nested) && !Nested.IsAbstract)
                    System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(Nested.TypeHandle);
            Result = Registered(AType);
            if (Result == null)
            {
                if (typeof(MarshalByRefObject).IsAssignableFrom(AType) && !typeof(Component).IsAssignableFrom(AType))
                    Result = new _di_TClass(AType);
                else
                    Result = new __na21253d601aa31a4612b438b(AType);
                Register(Result);
            }
            return Result;
        }

        public static void Free(object Self)
        {
            IDisposable Disposable = Self as IDisposable;
            if (Disposable != null)
                Disposable.Dispose();
        }

        public static TClass ClassType(object Self)
        {
            return Self == null ? null : ClassOf(Self.GetType());
        }

        public static string ClassName(TClass Self)
        {
            return Self.InstanceType.Name;
        }

        public static bool ClassNameIs(TClass Self, string Name)
        {
            return string.Equals(ClassName(Self), Name, StringComparison.OrdinalIgnoreCase);
        }

        public static TClass ClassParent(TClass Self)
        {
            if (Self.FClassParent != null)
                return Self.FClassParent;
            return ClassOf(Self.InstanceType.BaseType);
        }

        public static Type ClassInfo(TClass Self)
        {
            return Self.InstanceType;
        }

        public static bool InheritsFrom(TClass Self, TClass AClass)
        {
            return AClass != null && AClass.InstanceType.IsAssignableFrom(Self.InstanceType);
        }

        public static MemberInfo MethodAddress(TClass Self, string AName)
        {
            return Self.InstanceType.GetMethod(AName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.IgnoreCase);
        }

        public static string MethodName(TClass Self, MemberInfo ACode)
        {
            return ACode == null ? "" : ACode.Name;
        }

        public static object FieldAddress(object Self, string AName)
        {
            FieldInfo Field = Self.GetType().GetField(AName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.IgnoreCase);
            return Field == null ? null : Field.GetValue(Self);
        }

        /// <summary>Hands the message to the instance's DefaultHandler, as TObject.Dispatch does when no message method takes it.</summary>
        public static void Dispatch(object Self, ref object Message)
        {
            MethodInfo Handler = Self.GetType().GetMethod("DefaultHandler", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (Handler != null)
            {
                object[] Args = { Message };
                Handler.Invoke(Self, Args);
                Message = Args[0];
            }
        }
    }
}

namespace Elrevia.Delphi.Collections
{
    internal static class CollectionsUnit { }
}

namespace Elrevia.Delphi.Constants
{
    internal static class ConstantsUnit { }
}
