/*
 * Holds, as C# verbatim string constants, Delphi-style class method declarations of standard
 * routines: a list named common, two lists named for the MSIL and Win32 targets, and a snippet
 * that declares two empty classes. Each entry is one declaration on its own line, ending in a
 * semicolon. Each constant also ends with a line break, so constants joined end to end never put
 * two declarations on one line. Nothing here parses the text; the class only carries it.
 */
using System;
using Elrevia.SCI;
using Elrevia.SCI.Impl.Delphi.resolver;

namespace Elrevia.SCI.Impl.Delphi.DeepObjects.DeepResolver {
	/// <summary>
	/// Holds only constants and an empty constructor, so every member is reached through the type
	/// name, as in DelphiStdProcs.common.
	/// </summary>
	internal class DelphiStdProcs {
		/// <summary>
		/// Declares text and ffile with empty bodies; Pascal identifiers ignore case, so text is
		/// the same name as the Text parameter type used by Eoln, SeekEof and SetTextBuf.
		/// </summary>
		public const string SubClasses = @"text = class end;
ffile = class end;
";
		/// <summary>
		/// Overloads are separate lines with the same name, such as the two Dec and two Halt
		/// entries. Text in braces is a Pascal comment, so once comments are dropped Exclude reads
		/// as Exclude(var S; const I) and Str as Str(const X; var S: String). The ..strs, ..list
		/// and ..content forms are not standard Delphi parameter syntax, so whatever reads this
		/// text must accept them; a bare var X is an untyped parameter.
		/// </summary>
		public const string common = @"class function  Abs(X: Integer): Integer;
class function  Addr(var X):Pointer;
class function  Append(var F: Text):Integer;
class function  Assign(var F: File; FileName: String):Integer;
class function  Assigned(var P): Boolean;
class function  Chr(X: Byte):Char;
class function  Close(var F: File):Integer;
class function  Concat(S1: String; S2: String; ..strs):String;
class function  Dec(var X: System.ValueType; N: Integer):System.ValueType;
class function  Dec(var X: System.ValueType):System.ValueType;
class function  Eof(var F: File):Boolean;
class function  Eof:Boolean;
class function  Eoln(var F: Text):Boolean;
class function  Eoln:Boolean;
class procedure Exclude(var S {set or event property}; const I {Ordinal or method} );
class procedure Fail;
class function  FilePos( var F: File ) : Longint;
class function  FileSize( var F: File ) : Integer;
class procedure Halt;
class procedure Halt( ExitCode: Integer );
class function  Hi( X: Integer ):Byte;
class function  High(var X):System.ValueType;
class function  Inc(var X: System.ValueType) : System.ValueType;
class function  Inc(var X: System.ValueType; N: Integer ) : System.ValueType;
class procedure Include(var S {Set or event property}; const I {Ordinal or method} );
class function  Length(S: String):Integer;
class function  Lo( X: Integer ):Byte;
class function  Low( var X ) :System.ValueType;
class function  Odd( X: Integer ) : Boolean;
class function  Ord( X: System.ValueType ) : System.ValueType;
class function  Pi : Extended;
class function  Pred( X: System.ValueType ) : System.ValueType;
class function  Ptr( Address: Integer ) : Pointer;
class procedure Read(var F: File; ..list);
class procedure Readln(var F: File; ..list);
class procedure Rename(var F: File; Newname: String);
class procedure Reset(var F: File);
class procedure Reset(var F: File; RecSize: Integer);
class procedure Rewrite(var F: File);
class procedure Rewrite(var F: File; RecSize: Integer);
class procedure RunError;
class procedure RunError( ErrorCode: Byte );
class procedure Seek(var F: File; N: Longint);
class function  SeekEof:Boolean;
class function  SeekEof(var F: Text):Boolean;
class function  SeekEoln:Boolean;
class function  SeekEoln(var F: Text):Boolean;
class procedure SetTextBuf(var F: Text; var Buf);
class procedure SetTextBuf(var F: Text; var Buf; Size: Integer);
class function  SizeOf(var X):Integer;
class function  Sqr(X: Real):Extended;
class function  Succ(X: System.ValueType):System.ValueType;
class procedure Str(const X { [: Width [:Decimals]] }; var S: String);
class function  Swap(X: Integer):Integer;
class procedure Truncate(var F: File);
class procedure Val(S: String; var V; var Code: Integer);
class procedure Write( ..content);
class procedure Writeln( ..content);
class function  Round(X:Real):Int64;
class function  Trunc(X:Real):Int64;
class function  Copy(var S; Index: Integer; Count: Integer):TObject;
class procedure Delete(var S: String; Index: Integer; Count: Integer);
class procedure Insert(Substr: String; var Dest: String; Index: Integer);
class procedure SetLength(var S {string or dynamic array}; NewLength: Integer);
class procedure Initialize(var V);
class procedure Initialize(var V; Count: Integer);
class procedure SetString(var S: String; Buffer: PChar; Length: Integer);
class procedure AssignFile(var F: File; FileName: String);
class procedure CloseFile(var F: File);
class procedure GetDir(Drive: Byte; var S: String);
class function  Slice(var A: System.Array; Count: Integer):System.Array;
class procedure Assert( Condition: Boolean );
class procedure Assert( Condition: Boolean; Message: String );
";

		/// <summary>
		/// TypeHandle, TypeInfo, TypeOf and New also appear in WIN32_std with other signatures;
		/// here they return RuntimeTypeHandle, System.Type or TObject, and New builds an array from
		/// ..dims.
		/// </summary>
		public const string MSIL_std = @"class procedure Flush(var F: Text);
class function  New(X:System.Type; ..dims):System.Array;
class function  TypeHandle(T: System.Type):RuntimeTypeHandle;
class function  TypeInfo(T: System.Type):System.Type;
class function  TypeOf(X: System.Type):TObject;
";

		/// <summary>
		/// Here those names take or return Pointer instead. Putting both lists in one class would
		/// declare two TypeHandle(T: System.Type) that differ only in result type, which Delphi
		/// overloading does not allow.
		/// </summary>
		public const string WIN32_std = @"class function  BlockRead(var F: File; var Buf; Count: Integer):Longint;
class function  BlockRead(var F: File; var Buf; Count: Integer; var Result: Integer):Longint;
class function  BlockWrite(var F: File; const Buf; Count: Integer):Longint;
class function  BlockWrite(var F: File; const Buf; Count: Integer; var Result: Integer):Longint;
class procedure Dispose(var P: Pointer);
class procedure Erase(var F: File);
class procedure FillChar(var X; Count: Integer; Value: System.ValueType);
class procedure FreeMem(var P: Pointer);
class procedure FreeMem(var P: Pointer; Size: Integer);
class procedure GetMem(var P: Pointer; Size: Integer);
class procedure Finalize(var V);
class procedure Finalize(var V; Count: Integer);
class procedure ReallocMem(var P: Pointer; Size: Integer);
class procedure New(var X: Pointer);
class function  TypeHandle(T: System.Type):Pointer;
class function  TypeInfo(T: System.Type):Pointer;
class function  TypeOf(X: TObject):Pointer;
";

		/// <summary>
		/// Empty; every other member is const, so an instance carries no state.
		/// </summary>
		public DelphiStdProcs() {
		}
	}
}
