using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Elrevia.SCI;
using Elrevia.SCI.Impl;
using Elrevia.SCI.Impl.Delphi;
using Elrevia.Studio.Delphi.STAPI;
using Moq;
using VFS;
using Xunit;

namespace Elrevia.Together.Sdr.Tests
{
	// Generate Sequence Diagram's tracing (GenerateSDScript.createDspModel, before the class filter dialog) of a
	// method of a Delphi unit read by the code model (031) through the parser stand-in.
	public class TraceTests
	{
		const string Shops = "unit Shops;\r\n\r\ninterface\r\n\r\ntype\r\n" +
			"  TLedger = class\r\n  public\r\n    constructor Create(const ANote: string);\r\n    function Ready: Boolean;\r\n" +
			"    procedure Post(ADay: Integer; const ANote: string);\r\n    procedure Close;\r\n  end;\r\n\r\n" +
			"  TItem = class\r\n  public\r\n    procedure Count(AIndex: Integer);\r\n  end;\r\n\r\n" +
			"  TStore = class\r\n  public\r\n    procedure Open(AStart: Integer; const ANote: string); virtual;\r\n  end;\r\n\r\n" +
			"  TShop = class(TStore)\r\n  private\r\n    FLedger: TLedger;\r\n    FItem: TItem;\r\n" +
			"    function Compare(A, B: Integer): Integer;\r\n    procedure Sort(ACompare: Pointer);\r\n  public\r\n" +
			"    procedure Open(ADay: Integer; const ANote: string); override;\r\n    procedure Keep(const ANote: string);\r\n" +
			"    function Total: Integer;\r\n    procedure Reopen(const ANote: string);\r\n    procedure Price(const ANote: string);\r\n  end;\r\n\r\nvar\r\n  Main: TLedger;\r\n\r\n" +
			"function Rate(N: Integer): Integer;\r\nfunction Twice(N: Integer): Integer;\r\n\r\nimplementation\r\n\r\n" +
			"function Half(N: Integer): Integer;\r\nbegin\r\n  Result := N div 2;\r\nend;\r\n\r\n" +
			"function Rate(N: Integer): Integer;\r\nbegin\r\n  Result := Half(N);\r\nend;\r\n\r\n" +
			"function Twice(N: Integer): Integer;\r\nbegin\r\n  Result := N * 2;\r\nend;\r\n\r\n" +
			"constructor TLedger.Create(const ANote: string);\r\nbegin\r\nend;\r\n\r\n" +
			"function TLedger.Ready: Boolean;\r\nbegin\r\n  Result := True;\r\nend;\r\n\r\n" +
			"procedure TLedger.Post(ADay: Integer; const ANote: string);\r\nbegin\r\nend;\r\n\r\n" +
			"procedure TLedger.Close;\r\nbegin\r\nend;\r\n\r\n" +
			"procedure TItem.Count(AIndex: Integer);\r\nbegin\r\nend;\r\n\r\n" +
			"procedure TStore.Open(AStart: Integer; const ANote: string);\r\nbegin\r\nend;\r\n\r\n" +
			"function TShop.Compare(A, B: Integer): Integer;\r\nbegin\r\n  Result := A - B;\r\nend;\r\n\r\n" +
			"procedure TShop.Sort(ACompare: Pointer);\r\nbegin\r\nend;\r\n\r\n" +
			"procedure TShop.Open(ADay: Integer; const ANote: string);\r\nvar N, I: Integer;\r\nbegin\r\n  N := ADay * 2;\r\n" +
			"  inherited Open(N, ANote);\r\n  FLedger := TLedger.Create(ANote);\r\n  if FLedger.Ready then FLedger.Post(ADay, ANote);\r\n" +
			"  for I := 1 to N do FItem.Count(I);\r\n  FLedger.Close;\r\nend;\r\n\r\n" +
			"procedure TShop.Keep(const ANote: string);\r\nvar L: TLedger;\r\nbegin\r\n  L := TLedger.Create(ANote);\r\n  L.Close;\r\n  Sort(@Compare);\r\nend;\r\n\r\n" +
			"function TShop.Total: Integer;\r\nbegin\r\n  Total := 5;\r\nend;\r\n\r\n" +
			"procedure TShop.Reopen(const ANote: string);\r\nbegin\r\n  Main := TLedger.Create(ANote);\r\n  Main.Close;\r\nend;\r\n\r\n" +
			"procedure TShop.Price(const ANote: string);\r\nvar K, M: Integer;\r\nbegin\r\n  K := Shops.Rate(5);\r\n  M := Twice(K);\r\n" +
			"  FLedger := Shops.TLedger.Create(ANote);\r\n  FLedger.Post(M, ANote);\r\nend;\r\n\r\nend.\r\n";

		static SciClass Shop()
		{
			SciModelImpl.Init();
			Elrevia.SCI.Impl.Delphi.Delphi.Init();
			Mock<PlatformFile> file = new Mock<PlatformFile>();
			file.SetupProperty(f => f.Text, Shops);
			file.Setup(f => f.FullName).Returns("Shops.pas");
			file.Setup(f => f.Name).Returns("Shops.pas");
			file.Setup(f => f.IsSource).Returns(true);
			Mock<PlatformProject> project = new Mock<PlatformProject>();
			project.Setup(p => p.Files).Returns(new[] { file.Object });
			project.Setup(p => p.AllFileNames).Returns(new[] { "Shops.pas" });
			project.Setup(p => p.Defines).Returns(new string[0]);
			project.Setup(p => p.DefaultNamespace).Returns("");
			project.Setup(p => p.Language).Returns("delphi");
			project.Setup(p => p.Name).Returns("Shop");
			project.Setup(p => p.References).Returns(new List<PlatformReference>());
			project.Setup(p => p.GetService(typeof(IProjectParseManager))).Returns(new ProjectParseManager());
			file.Setup(f => f.Project).Returns(project.Object);
			// opened in the model as the program opens it, with the System unit among its dependencies
			SciProject model = ((SciModelImpl)SciModelAccess.Model).AddProject(project.Object);
			((DelphiProject)model).EnsureProjectLoaded();
			return model.FindClass("Shops.TShop");
		}

		static object Get(object o, string member)
		{
			return o.GetType().GetProperty(member, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o, null);
		}

		// the messages the traced method sends, in order, through its blocks (if, for): "routine(arguments) -> target"
		static List<string> Trace(SciClass owner, string method)
		{
			Assembly sdr = typeof(SdrModule).Assembly;
			sdr.GetType("Elrevia.Together.Sdr.Gsd.Dsp.ClassContextFactory").GetMethod("Reset", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).Invoke(null, null);
			object script = Activator.CreateInstance(sdr.GetType("Elrevia.Together.Sdr.Gsd.GenerateSDScript"), true);
			object traced = script.GetType().GetMethod("createDspModel", BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(script, new object[] { owner.Methods.Cast<SciMethod>().Single(m => m.Name == method) });
			List<string> messages = new List<string>();
			Action<object> walk = null;
			walk = e =>
			{
				foreach (object child in (IEnumerable)Get(e, "ChildEvents"))
					if (child.GetType().Name.EndsWith("Message"))
						messages.Add(((SciElement)Get(child, "Routine")).Name + "(" + Get(child, "Parameters") + ") -> " + Get(Get(child, "TargetContext"), "PresentableName"));
					else
						walk(child);
			};
			walk(traced);
			return messages;
		}

		[Fact]
		public void TheLocalsPassedAndTheObjectCreatedAreTraced()
		{
			// N and I are the caller's own values (e1, e2), not the callee's parameters; FLedger is the object Create made
			Assert.Equal(new[] { "Open(e1; string ANote) -> initial", "Create(string ANote) -> c1", "Ready() -> c1",
				"Post(Integer ADay; string ANote) -> c1", "Count(e2) -> d1", "Close() -> c1" }, Trace(Shop(), "Open"));
		}

		[Fact]
		public void ALocalOfAClassIsCalledOnTheObjectItHoldsAndNoRoutineIsCalledWhereItIsAssignedOrItsAddressTaken()
		{
			SciClass shop = Shop();

			Assert.Equal(new[] { "Create(string ANote) -> b1", "Close() -> b1", "Sort(Pointer ACompare) -> initial" }, Trace(shop, "Keep"));
			Assert.Empty(Trace(shop, "Total"));
		}

		[Fact]
		public void AUnitVariableOfAClassIsCalledOnTheObjectItHolds()
		{
			// Main is found in the unit's class (031 NewResolver.FindInProgram), so Close goes to the object Create made
			Assert.Equal(new[] { "Create(string ANote) -> b1", "Close() -> b1" }, Trace(Shop(), "Reopen"));
		}

		[Fact]
		public void TheUnitsRoutinesAreCalledOnTheUnitsOneLifeline()
		{
			// Rate and Twice go to the unit's one static context, not to a new context of its globals class each
			Assert.Equal(new[] { "Rate(5) -> static", "Twice(i1) -> static", "Create(string ANote) -> c1", "Post(i2; string ANote) -> c1" },
				Trace(Shop(), "Price"));
		}
	}
}
