using System;
using System.IO;
using System.Text;
using Xunit;
using Elrevia.Studio.ToolsAPI;
using Elrevia.Together.InternalAPI.IDEInterop;
using Branetec.Modeling.Formatter;

namespace Branetec.Modeling.Formatter.Tests
{
	// The formatters keep their options and engines in static fields: every test is in this one class,
	// so xunit runs them one after the other.
	public class FormatterTests
	{
		static readonly string SEP = FormatterService.SEPARATOR[0];

		static IFormatter Formatter(string language)
		{
			IFormatterService service = new FormatterService();
			return service.getFormatter(language);
		}

		static string Lines(params string[] lines)
		{
			return string.Join("\n", lines) + "\n";
		}

		static string Format(IFormatter formatter, string source)
		{
			return formatter.formatSource(source).Replace("\r\n", "\n");
		}

		// Runs body and then puts back the options formatter had before it.
		static void KeepingOptions(IFormatter formatter, Action body)
		{
			string saved = formatter.getOptions();
			try
			{
				body();
			}
			finally
			{
				formatter.setOptions(saved);
			}
		}

		[Fact]
		public void DelphiUnitIsLaidOutByTheDefaultProfile()
		{
			string source = Lines(
				"unit   Sample;",
				"interface",
				"uses SysUtils,Classes;",
				"type",
				"TFoo=class(TObject)",
				"private",
				"FValue:integer;",
				"public",
				"procedure DoIt(a:integer;const b:string);",
				"end;",
				"implementation",
				"procedure TFoo.DoIt(a:integer;const b:string);",
				"var i:integer;",
				"begin",
				"if a>0 then begin i:=a*2; writeln(b) end else",
				"i:=-1;",
				"for i:=0 to 10 do writeln(i); // loop",
				"case a of 1:i:=2; else i:=0; end;",
				"try i:=1 finally i:=2 end;",
				"end;",
				"end.");

			string result = Format(Formatter("delphi"), source);

			Assert.Equal(Lines(
				"unit Sample;",
				"",
				"interface",
				"",
				"uses SysUtils, Classes;",
				"",
				"type",
				"  TFoo = class(TObject)",
				"  private",
				"    FValue: Integer;",
				"  public",
				"    procedure DoIt(A: Integer; const B: string);",
				"  end;",
				"",
				"implementation",
				"",
				"procedure TFoo.DoIt(A: Integer; const B: string);",
				"var",
				"  I: Integer;",
				"begin",
				"  if A > 0 then",
				"  begin",
				"    I := A * 2;",
				"    Writeln(B)",
				"  end",
				"  else",
				"    I := -1;",
				"  for I := 0 to 10 do",
				"    Writeln(I); // loop",
				"  case A of",
				"    1:",
				"      I := 2;",
				"    else",
				"      I := 0;",
				"  end;",
				"  try",
				"    I := 1",
				"  finally",
				"    I := 2",
				"  end;",
				"end;",
				"end."), result);
		}

		[Fact]
		public void CppFileIsLaidOutByTheDefaultProfile()
		{
			string source = Lines(
				"int main(int argc,char *argv[]){",
				"int i=0;",
				"if(argc>1){i=argc*2;}else{i=1;}",
				"for(int j=0;j<10;j++) printf(\"%d\\n\",j);",
				"return 0;",
				"}");

			string result = Format(Formatter("cpp"), source);

			Assert.Equal(Lines(
				"int main(int argc, char *argv[]){",
				"  int i = 0;",
				"  if (argc > 1){",
				"    i = argc * 2;",
				"  }",
				"  else {",
				"    i = 1;",
				"  }",
				"  for (int j = 0; j < 10; j++)",
				"    printf(\"%d\\n\", j);",
				"  return 0;",
				"}"), result);
		}

		[Fact]
		public void ChangedOptionIsSeenInTheResult()
		{
			IFormatter formatter = Formatter("delphi");
			string source = Lines(
				"program P;",
				"begin",
				"  A := 1;",
				"  LongName := 2;",
				"end.");
			KeepingOptions(formatter, () =>
			{
				Assert.Contains("  A := 1;\n", Format(formatter, source));

				formatter.setOptions("AlignAssignments=True" + SEP);

				Assert.Equal(Lines(
					"program P;",
					"begin",
					"  A        := 1;",
					"  LongName := 2;",
					"end."), Format(formatter, source));
			});
		}

		[Fact]
		public void CppDividerCommentEndsWhereItCloses()
		{
			string source = Lines(
				"/*****/",
				"int f(){",
				"int i=0;",
				"return i;",
				"}");

			Assert.Equal(Lines(
				"/*****/",
				"int f(){",
				"  int i = 0;",
				"  return i;",
				"}"), Format(Formatter("cpp"), source));
		}

		[Fact]
		public void SavedOptionsBringBackTheSimpleInstructionLineBreak()
		{
			IFormatter formatter = Formatter("delphi");
			string source = Lines(
				"program P;",
				"begin",
				"  while A do B := 1;",
				"end.");
			KeepingOptions(formatter, () =>
			{
				formatter.setOptions("NewLineBeforeSimpleInstructionInControlBlock=No" + SEP);
				string stored = formatter.getOptions();
				formatter.setOptions("NewLineBeforeSimpleInstructionInControlBlock=Yes" + SEP);

				formatter.setOptions(stored);

				Assert.Contains("  while A do B := 1;\n", Format(formatter, source));
			});
		}

		[Fact]
		public void AssignmentsAfterALineThatCannotJoinAreStillAligned()
		{
			IFormatter formatter = Formatter("delphi");
			string text = "'" + new string('a', 60) + "'";
			string source = Lines(
				"program P;",
				"begin",
				"  A := " + text + ";",
				"  VeryLongName12 := 1;",
				"  B := 2;",
				"end.");
			KeepingOptions(formatter, () =>
			{
				formatter.setOptions("AlignAssignments=True" + SEP);

				Assert.Equal(Lines(
					"program P;",
					"begin",
					"  A := " + text + ";",
					"  VeryLongName12 := 1;",
					"  B              := 2;",
					"end."), Format(formatter, source));
			});
		}

		[Fact]
		public void OnlyTheModifiedRangeIsFormatted()
		{
			IFormatter formatter = Formatter("delphi");
			string first = Lines(
				"program P;",
				"procedure A;",
				"begin",
				"x:=1;",
				"end;");
			string second = Lines(
				"procedure B;",
				"begin",
				"y:=2;",
				"end;");
			string source = first + "\n" + second + "begin\nend.\n";

			formatter.setModified(source.IndexOf("procedure B"), source.IndexOf("begin\nend."));
			string result = Format(formatter, source);

			Assert.StartsWith(first + "\n", result);
			Assert.Contains("  Y := 2;\n", result);
		}

		[Fact]
		public void BookmarksStayOnTheirLinesAcrossFormatting()
		{
			string file = Path.Combine(Path.GetTempPath(), "FormatterBookmarks" + Guid.NewGuid().ToString("N") + ".pas");
			File.WriteAllText(file, Lines(
				"unit U;",
				"interface",
				"implementation",
				"procedure P;",
				"begin",
				"if x then y:=1;",
				"writeln('mark');",
				"end;",
				"end."));
			try
			{
				IOTAModule module = ElreviaIDE.ModuleServices.OpenModule(file);
				IOTASourceEditor editor = (IOTASourceEditor)module.CurrentEditor;
				IOTAEditView view = editor.GetEditView(0);
				view.CursorPos = new OTAEditPos(1, 7);	// the writeln line
				view.BookmarkToggle(3);
				view.CursorPos = new OTAEditPos(1, 1);

				// what the IDE's format command does
				IFormatter formatter = ((IFormatterService)new FormatterService()).getFormatterByFilename(file);
				Assert.Equal("delphi", formatter.getFormatterName());
				formatter.saveBookMarks(false);
				string text = Encoding.UTF8.GetString(editor.CreateReader().Read(65535, 0));
				byte[] result = Encoding.UTF8.GetBytes(formatter.formatSource(text));
				IOTAFileWriter writer = editor.CreateWriter();
				writer.DeleteTo(Encoding.UTF8.GetByteCount(text));
				writer.Insert(result, 0, result.Length);
				writer.Close();
				formatter.restoreBookMarks(false);

				string[] lines = Encoding.UTF8.GetString(editor.CreateReader().Read(65535, 0)).Replace("\r\n", "\n").Split('\n');
				OTACharPos mark = view.GetBookmarkPos(3);
				Assert.Equal("  Writeln('mark');", lines[mark.Line - 1]);
				Assert.NotEqual(7, mark.Line);
				module.Close(true);
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Fact]
		public void TextTheFormatterCannotFollowComesBackUnchanged()
		{
			string source = Lines(
				"unit Broken;",
				"interface",
				"implementation",
				"procedure X;",
				"begin",
				"  if (A then",
				"    B := 1;",
				"end;",
				"end.");

			Assert.Equal(source, Formatter("delphi").formatSource(source));
		}

		[Fact]
		public void FormFilesGetThePassThroughFormatter()
		{
			IFormatterService service = new FormatterService();

			Assert.Equal("dummy", service.getFormatterByFilename("Unit1.dfm").getFormatterName());
			Assert.False(service.isFileExtensionSupported("Unit1.dfm"));
			Assert.True(service.isFileExtensionSupported("Unit1.pas"));
		}
	}
}
