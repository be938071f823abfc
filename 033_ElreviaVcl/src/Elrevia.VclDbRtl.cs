/*
 * Provides the DBPlatform unit's helpers. Static routines allocate, fill, read and free unmanaged
 * record and value buffers through Marshal, assign a result object, read a field's text, and
 * expose a set of ToBytes entry points. Each TPlatform class also forwards the usual object-model
 * calls (Free, ClassType, ClassName, InheritsFrom and the like) to TObjectHelper, passing either
 * itself or a class reference. Each TPlatform static constructor first forces the DBPlatform
 * unit's class constructor, so unit initialization completes before any member is used. The
 * Windows and ActiveX unit classes likewise start their dependency units before their own
 * Initialize.
 */
namespace Elrevia.Vcl
{
  using Elrevia.Delphi;

  /// <summary>
  /// The attributes map this type onto byte[] with AnsiChar as its set element type; the class
  /// declares no members of its own.
  /// </summary>
  [TAlias(typeof(byte[]))]
  [TSetElementType(typeof(AnsiChar))]
  internal class TAnsiByteArray : TUniqueTypeModifier
  {
  }
}

namespace DBPlatform
{
  using Elrevia.Vcl;
  using System;
  using System.Reflection;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;
  using Elrevia.Delphi;

  [TUnitName("DBPlatform")]
  public partial class TPlatformBytes
  {
    /// <summary>
    /// Bytes is a params array, so callers may pass one array or individual bytes; a null array
    /// skips the Clone call.
    /// </summary>
    public static void StringToBytes(string Value, params byte[] Bytes)
    {
      if (Bytes != null)
      {
        Bytes = (byte[]) Bytes.Clone();
      }
    }

    public static void WideStringToBytes(string Value, params byte[] Bytes)
    {
      if (Bytes != null)
      {
        Bytes = (byte[]) Bytes.Clone();
      }
    }

    public static void Int16ToBytes(short Value, params byte[] Bytes)
    {
      if (Bytes != null)
      {
        Bytes = (byte[]) Bytes.Clone();
      }
    }

    public static void Int32ToBytes(int Value, params byte[] Bytes)
    {
      if (Bytes != null)
      {
        Bytes = (byte[]) Bytes.Clone();
      }
    }

    public static void Int64ToBytes(long Value, params byte[] Bytes)
    {
      if (Bytes != null)
      {
        Bytes = (byte[]) Bytes.Clone();
      }
    }

    public static void DoubleToBytes(double Value, params byte[] Bytes)
    {
      if (Bytes != null)
      {
        Bytes = (byte[]) Bytes.Clone();
      }
    }

    public static void BcdToBytes(TBcd Value, params byte[] Bytes)
    {
      if (Bytes != null)
      {
        Bytes = (byte[]) Bytes.Clone();
      }

      Value.ee();
    }

    public static void TimeStampToBytes(TBcd Value, params byte[] Bytes)
    {
      if (Bytes != null)
      {
        Bytes = (byte[]) Bytes.Clone();
      }

      Value.ee();
    }

    /// <summary>
    /// Releases this instance through TObjectHelper; the class-level methods below take their class
    /// reference as an explicit Self argument instead of using this.
    /// </summary>
    public void Free()
    {
      TObjectHelper.Free(this);
    }

    [return: TAliasType(typeof(TClass))]
    public TClass ClassType()
    {
      return TObjectHelper.ClassType(this);
    }

    /// <summary>
    /// Static counterpart of a class method: Self is the class reference for TPlatformBytes or a
    /// descendant, and it is forwarded unchanged to TObjectHelper. ClassNameIs through MethodName
    /// repeat the same pattern.
    /// </summary>
    [TMethod(4u)]
    public static string ClassName(TPlatformBytesClass Self)
    {
      return TObjectHelper.ClassName(Self);
    }

    [TMethod(4u)]
    public static bool ClassNameIs(TPlatformBytesClass Self, [In] string Name)
    {
      return TObjectHelper.ClassNameIs(Self, Name);
    }

    [TMethod(4u)]
    [return: TAliasType(typeof(TClass))]
    public static TClass ClassParent(TPlatformBytesClass Self)
    {
      return TObjectHelper.ClassParent(Self);
    }

    [TMethod(4u)]
    public static Type ClassInfo(TPlatformBytesClass Self)
    {
      return TObjectHelper.ClassInfo(Self);
    }

    [TMethod(4u)]
    public static bool InheritsFrom(TPlatformBytesClass Self, TClass AClass)
    {
      return TObjectHelper.InheritsFrom(Self, AClass);
    }

    /// <summary>
    /// Looks up a member by name through TObjectHelper and returns it as reflection MemberInfo,
    /// which MethodName accepts back as ACode.
    /// </summary>
    [TMethod(4u)]
    public static MemberInfo MethodAddress(TPlatformBytesClass Self, [In] string AName)
    {
      return TObjectHelper.MethodAddress(Self, AName);
    }

    [TMethod(4u)]
    public static string MethodName(TPlatformBytesClass Self, MemberInfo ACode)
    {
      return TObjectHelper.MethodName(Self, ACode);
    }

    /// <summary>
    /// Returns whatever TObjectHelper finds for AName, typed only as object, so callers must cast
    /// the result themselves.
    /// </summary>
    public object FieldAddress([In] string AName)
    {
      return TObjectHelper.FieldAddress(this, AName);
    }

    /// <summary>
    /// Message is passed by reference, so a handler reached through TObjectHelper can replace it
    /// and the caller then sees the new value.
    /// </summary>
    public void Dispatch(ref object Message)
    {
      TObjectHelper.Dispatch(this, ref Message);
    }

    /// <summary>
    /// Forces the DBPlatform unit's class constructor to run before any member of this class is
    /// used; RunClassConstructor does nothing once that constructor has run, so repeating the call
    /// in each sibling class costs nothing further.
    /// </summary>
    static TPlatformBytes()
    {
      RuntimeHelpers.RunClassConstructor(typeof(global::DBPlatform.Units.DBPlatform).TypeHandle);
    }
  }

  [TUnitName("DBPlatform")]
  public partial class TPlatformRecordBuffer
  {
    /// <summary>
    /// Allocates Length bytes of unmanaged memory with AllocHGlobal. The contents are not
    /// initialized, so use FillChar to clear them. The caller owns the pointer until it is passed
    /// to Free.
    /// </summary>
    public static IntPtr CreateRecordBuffer(int Length)
    {
      return Marshal.AllocHGlobal(Length);
    }

    /// <summary>
    /// Releases memory obtained from CreateRecordBuffer; after this call the pointer must not be
    /// read, written or freed again.
    /// </summary>
    public static void Free(IntPtr Buffer)
    {
      Marshal.FreeHGlobal(Buffer);
    }

    public static void SetFMTBcd(IntPtr Buffer, TBcd value)
    {
      value.ee();
    }

    /// <summary>
    /// Copies 34 bytes from the start of Buffer into a managed array, rebuilds a TBcd from them and
    /// stores it in value. Buffer must therefore hold at least 34 readable bytes.
    /// </summary>
    public static void GetFMTBcd(IntPtr Buffer, ref TBcd value)
    {
      byte[] bytes = new byte[34];
      Marshal.Copy(Buffer, bytes, 0, 34);
      value = TBcd.FromBytes(bytes);
      value.ee();
    }

    /// <summary>
    /// Writes value into each of the first Length bytes, one call per byte. For Length 4 and value
    /// 0, offsets 0 to 3 become zero; a Length of zero or less writes nothing. Buffer must span at
    /// least Length bytes.
    /// </summary>
    public static void FillChar(IntPtr Buffer, int Length, byte value)
    {
      for (int index = 0; index < Length; index++)
      {
        Marshal.WriteByte(Buffer, index, value);
      }
    }

    /// <summary>
    /// Copies Length bytes from the start of Buffer into Dest beginning at Offset. Marshal.Copy
    /// throws if Offset plus Length runs past the end of Dest, but it does not range-check the
    /// unmanaged side.
    /// </summary>
    public static void Copy(IntPtr Buffer, byte[] Dest, int Offset, int Length)
    {
      Marshal.Copy(Buffer, Dest, Offset, Length);
    }

    /// <summary>
    /// This class has no instance Free; its static Free(IntPtr) releases buffers instead, while the
    /// remaining object-model methods follow the same forwarding pattern as TPlatformBytes.
    /// </summary>
    [return: TAliasType(typeof(TClass))]
    public TClass ClassType()
    {
      return TObjectHelper.ClassType(this);
    }

    [TMethod(4u)]
    public static string ClassName(TPlatformRecordBufferClass Self)
    {
      return TObjectHelper.ClassName(Self);
    }

    [TMethod(4u)]
    public static bool ClassNameIs(TPlatformRecordBufferClass Self, [In] string Name)
    {
      return TObjectHelper.ClassNameIs(Self, Name);
    }

    [TMethod(4u)]
    [return: TAliasType(typeof(TClass))]
    public static TClass ClassParent(TPlatformRecordBufferClass Self)
    {
      return TObjectHelper.ClassParent(Self);
    }

    [TMethod(4u)]
    public static Type ClassInfo(TPlatformRecordBufferClass Self)
    {
      return TObjectHelper.ClassInfo(Self);
    }

    [TMethod(4u)]
    public static bool InheritsFrom(TPlatformRecordBufferClass Self, TClass AClass)
    {
      return TObjectHelper.InheritsFrom(Self, AClass);
    }

    [TMethod(4u)]
    public static MemberInfo MethodAddress(TPlatformRecordBufferClass Self, [In] string AName)
    {
      return TObjectHelper.MethodAddress(Self, AName);
    }

    [TMethod(4u)]
    public static string MethodName(TPlatformRecordBufferClass Self, MemberInfo ACode)
    {
      return TObjectHelper.MethodName(Self, ACode);
    }

    public object FieldAddress([In] string AName)
    {
      return TObjectHelper.FieldAddress(this, AName);
    }

    public void Dispatch(ref object Message)
    {
      TObjectHelper.Dispatch(this, ref Message);
    }

    static TPlatformRecordBuffer()
    {
      RuntimeHelpers.RunClassConstructor(typeof(global::DBPlatform.Units.DBPlatform).TypeHandle);
    }
  }

  [TUnitName("DBPlatform")]
  public partial class TPlatformValueBuffer
  {
    /// <summary>
    /// Follows the same rules as CreateRecordBuffer: the memory is unmanaged and uninitialized, and
    /// the caller releases it with this class's Free.
    /// </summary>
    public static IntPtr CreateValueBuffer(int Length)
    {
      return Marshal.AllocHGlobal(Length);
    }

    public static void Free(IntPtr Buffer)
    {
      Marshal.FreeHGlobal(Buffer);
    }

    /// <summary>
    /// Reads Count bytes from the start of Buffer into Dest at Offset. For Offset 2 and Count 3,
    /// Dest[2] to Dest[4] are filled. The overload below copies the other way, and only the
    /// argument order tells the two apart.
    /// </summary>
    public static void Copy(IntPtr Buffer, byte[] Dest, int Offset, int Count)
    {
      Marshal.Copy(Buffer, Dest, Offset, Count);
    }

    /// <summary>
    /// Writes Count bytes from Source, starting at Offset, into the start of Buffer. For Offset 2
    /// and Count 3, Source[2], Source[3] and Source[4] land at Buffer offsets 0 to 2.
    /// </summary>
    public static void Copy(byte[] Source, int Offset, IntPtr Buffer, int Count)
    {
      Marshal.Copy(Source, Offset, Buffer, Count);
    }

    [return: TAliasType(typeof(TClass))]
    public TClass ClassType()
    {
      return TObjectHelper.ClassType(this);
    }

    [TMethod(4u)]
    public static string ClassName(TPlatformValueBufferClass Self)
    {
      return TObjectHelper.ClassName(Self);
    }

    [TMethod(4u)]
    public static bool ClassNameIs(TPlatformValueBufferClass Self, [In] string Name)
    {
      return TObjectHelper.ClassNameIs(Self, Name);
    }

    [TMethod(4u)]
    [return: TAliasType(typeof(TClass))]
    public static TClass ClassParent(TPlatformValueBufferClass Self)
    {
      return TObjectHelper.ClassParent(Self);
    }

    [TMethod(4u)]
    public static Type ClassInfo(TPlatformValueBufferClass Self)
    {
      return TObjectHelper.ClassInfo(Self);
    }

    [TMethod(4u)]
    public static bool InheritsFrom(TPlatformValueBufferClass Self, TClass AClass)
    {
      return TObjectHelper.InheritsFrom(Self, AClass);
    }

    [TMethod(4u)]
    public static MemberInfo MethodAddress(TPlatformValueBufferClass Self, [In] string AName)
    {
      return TObjectHelper.MethodAddress(Self, AName);
    }

    [TMethod(4u)]
    public static string MethodName(TPlatformValueBufferClass Self, MemberInfo ACode)
    {
      return TObjectHelper.MethodName(Self, ACode);
    }

    public object FieldAddress([In] string AName)
    {
      return TObjectHelper.FieldAddress(this, AName);
    }

    public void Dispatch(ref object Message)
    {
      TObjectHelper.Dispatch(this, ref Message);
    }

    static TPlatformValueBuffer()
    {
      RuntimeHelpers.RunClassConstructor(typeof(global::DBPlatform.Units.DBPlatform).TypeHandle);
    }
  }

  [TUnitName("DBPlatform")]
  public partial class TPlatformPSResult
  {
    /// <summary>
    /// Replaces the caller's variable through the ref parameter, so afterwards it refers to the
    /// same object as Value.
    /// </summary>
    public static void SetPSResult(ref object PSResult, object Value)
    {
      PSResult = Value;
    }

    public void Free()
    {
      TObjectHelper.Free(this);
    }

    [return: TAliasType(typeof(TClass))]
    public TClass ClassType()
    {
      return TObjectHelper.ClassType(this);
    }

    [TMethod(4u)]
    public static string ClassName(TPlatformPSResultClass Self)
    {
      return TObjectHelper.ClassName(Self);
    }

    [TMethod(4u)]
    public static bool ClassNameIs(TPlatformPSResultClass Self, [In] string Name)
    {
      return TObjectHelper.ClassNameIs(Self, Name);
    }

    [TMethod(4u)]
    [return: TAliasType(typeof(TClass))]
    public static TClass ClassParent(TPlatformPSResultClass Self)
    {
      return TObjectHelper.ClassParent(Self);
    }

    [TMethod(4u)]
    public static Type ClassInfo(TPlatformPSResultClass Self)
    {
      return TObjectHelper.ClassInfo(Self);
    }

    [TMethod(4u)]
    public static bool InheritsFrom(TPlatformPSResultClass Self, TClass AClass)
    {
      return TObjectHelper.InheritsFrom(Self, AClass);
    }

    [TMethod(4u)]
    public static MemberInfo MethodAddress(TPlatformPSResultClass Self, [In] string AName)
    {
      return TObjectHelper.MethodAddress(Self, AName);
    }

    [TMethod(4u)]
    public static string MethodName(TPlatformPSResultClass Self, MemberInfo ACode)
    {
      return TObjectHelper.MethodName(Self, ACode);
    }

    public object FieldAddress([In] string AName)
    {
      return TObjectHelper.FieldAddress(this, AName);
    }

    public void Dispatch(ref object Message)
    {
      TObjectHelper.Dispatch(this, ref Message);
    }

    static TPlatformPSResult()
    {
      RuntimeHelpers.RunClassConstructor(typeof(global::DBPlatform.Units.DBPlatform).TypeHandle);
    }
  }

  [TUnitName("DBPlatform")]
  public partial class TPlatformField
  {
    /// <summary>
    /// Returns the field's AsString text as is; .NET strings are already UTF-16, so no separate
    /// wide conversion step is applied.
    /// </summary>
    public static string AsWideString(TField Field)
    {
      return Field.AsString;
    }

    public void Free()
    {
      TObjectHelper.Free(this);
    }

    [return: TAliasType(typeof(TClass))]
    public TClass ClassType()
    {
      return TObjectHelper.ClassType(this);
    }

    [TMethod(4u)]
    public static string ClassName(TPlatformFieldClass Self)
    {
      return TObjectHelper.ClassName(Self);
    }

    [TMethod(4u)]
    public static bool ClassNameIs(TPlatformFieldClass Self, [In] string Name)
    {
      return TObjectHelper.ClassNameIs(Self, Name);
    }

    [TMethod(4u)]
    [return: TAliasType(typeof(TClass))]
    public static TClass ClassParent(TPlatformFieldClass Self)
    {
      return TObjectHelper.ClassParent(Self);
    }

    [TMethod(4u)]
    public static Type ClassInfo(TPlatformFieldClass Self)
    {
      return TObjectHelper.ClassInfo(Self);
    }

    [TMethod(4u)]
    public static bool InheritsFrom(TPlatformFieldClass Self, TClass AClass)
    {
      return TObjectHelper.InheritsFrom(Self, AClass);
    }

    [TMethod(4u)]
    public static MemberInfo MethodAddress(TPlatformFieldClass Self, [In] string AName)
    {
      return TObjectHelper.MethodAddress(Self, AName);
    }

    [TMethod(4u)]
    public static string MethodName(TPlatformFieldClass Self, MemberInfo ACode)
    {
      return TObjectHelper.MethodName(Self, ACode);
    }

    public object FieldAddress([In] string AName)
    {
      return TObjectHelper.FieldAddress(this, AName);
    }

    public void Dispatch(ref object Message)
    {
      TObjectHelper.Dispatch(this, ref Message);
    }

    static TPlatformField()
    {
      RuntimeHelpers.RunClassConstructor(typeof(global::DBPlatform.Units.DBPlatform).TypeHandle);
    }
  }
}

namespace Elrevia.Vcl.Units
{
  using System.Runtime.CompilerServices;

  internal sealed class Windows
  {
    /// <summary>
    /// Runs the class constructors of the System and Types units before Initialize is called.
    /// </summary>
    static Windows()
    {
      RuntimeHelpers.RunClassConstructor(typeof(Windows).TypeHandle);
      RuntimeHelpers.RunClassConstructor(typeof(global::Elrevia.Delphi.Units.System).TypeHandle);
      RuntimeHelpers.RunClassConstructor(typeof(Types).TypeHandle);
      // Initialize runs only after the listed units' class constructors, so it can rely on
      // whatever state they set up.
      Initialize();
    }

    internal static void Initialize()
    {
    }
  }

  internal sealed class ActiveX
  {
    /// <summary>
    /// Starts System, Messages, Windows and Types in that order before Initialize. Windows in turn
    /// starts System and Types, and RunClassConstructor skips any constructor that has already run.
    /// </summary>
    static ActiveX()
    {
      RuntimeHelpers.RunClassConstructor(typeof(ActiveX).TypeHandle);
      RuntimeHelpers.RunClassConstructor(typeof(global::Elrevia.Delphi.Units.System).TypeHandle);
      RuntimeHelpers.RunClassConstructor(typeof(Messages).TypeHandle);
      RuntimeHelpers.RunClassConstructor(typeof(Windows).TypeHandle);
      RuntimeHelpers.RunClassConstructor(typeof(Types).TypeHandle);
      Initialize();
    }

    internal static void Initialize()
    {
    }
  }
}
